/*
 * Shows one icon per human unit on two panels and marks icons dead as units are lost. Each unit
 * added to the world's HumanUnits gets a fresh icon: on the left panel if its alliance is
 * SimpleFriendlyHuman, otherwise on the right. When that unit stops functioning with zero lives
 * left, one alive icon on its side switches to the dead sprite.
 */
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Services.Entity;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.UI
{
	public class UIBattleWinCountUnit : ProfiledMonoBehaviour
	{
		public Sprite AliveUnit;
		public Sprite DeadUnit;
		public UnityEngine.UI.Image Image;

		public bool IsAlive()
		{
			// An icon counts as alive only while it shows exactly the AliveUnit sprite, so the
			// sprite itself is the only state.
			return Image.sprite == AliveUnit;
		}

		public void SwitchToDead()
		{
			Image.sprite = DeadUnit;
		}
	}

	public class UIBattleWinCounter : ProfiledMonoBehaviour
	{
		public Transform LeftCounterPanel;
		public Transform RightCounterPanel;
		public UIBattleWinCountUnit LeftUnit;
		public UIBattleWinCountUnit RightUnit;

		private List<UIBattleWinCountUnit> _leftCounters;
		private List<UIBattleWinCountUnit> _rightCounters;

		private World _world;
		private UnitAlianceManager _alianceManager;

		[Inject]
		private void Construct(World world, UnitAlianceManager alianceManager)
		{
			_leftCounters = new List<UIBattleWinCountUnit>();
			_rightCounters = new List<UIBattleWinCountUnit>();

			_world = world;
			_alianceManager = alianceManager;

			_world.HumanUnits.ObserveAdd().ObserveOnUpdate().ProfiledSubscribe(x =>
			{
				RegisterUnit(x.Value);
			}, "UIBattleWinCounter.RegisterUnit").AddTo(this);
		}

		private void RegisterUnit(HumanUnit unit)
		{
			var aliance = _alianceManager.GetAliance(unit);
			if (aliance == Aliance.SimpleFriendlyHuman)
			{
				AddUnitToPanel(_leftCounters, LeftCounterPanel, LeftUnit);
			}
			else
			{
				AddUnitToPanel(_rightCounters, RightCounterPanel, RightUnit);
			}

			// A death counts only if LifeCount is 0 when IsFunctional turns false; the captured
			// alliance picks which panel loses an icon.
			unit.IsFunctional.Where(x => !x && unit.LifeCount.Value == 0).ObserveOnUpdate().
				ProfiledSubscribe(x => RegisterUnitDeath(aliance), "RegisterUnitDeath").AddTo(this);
		}

		private void AddUnitToPanel(List<UIBattleWinCountUnit> counters, Transform panel, UIBattleWinCountUnit prefab)
		{
			var instance = Instantiate(prefab);
			var container = instance.GetComponent<UIBattleWinCountUnit>();

			instance.transform.SetParent(panel, false);
			instance.gameObject.SetActive(true);

			counters.Add(container);
		}

		private void RegisterUnitDeath(Aliance aliance)
		{
			var isLeft = aliance == Aliance.SimpleFriendlyHuman;
			var counters = isLeft ? _leftCounters : _rightCounters;
			// Left icons die from the first alive one and right icons from the last, so dead icons
			// fill each panel from opposite ends; with no alive icon, First or Last throws.
			var counter = isLeft ? counters.First(x => x.IsAlive()) : counters.Last(x => x.IsAlive());

			counter.SwitchToDead();
		}
	}
}
