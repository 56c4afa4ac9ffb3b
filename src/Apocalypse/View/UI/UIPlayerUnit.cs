/*
 * Shows one human unit's hit points, armor, stress and damage as text, updating from the unit's
 * reactive properties and hiding itself when the unit dies. All subscriptions live in one
 * CompositeDisposable that is cleared on each Setup, on disable and on destroy.
 */
namespace Apocalypse.View.UI
{
	using Model.Entity;
	using NetClient.Models.Data;
	using UniRx;
	using UnityEngine;
	using UnityEngine.UI;
	using Utils;
	using View.Profiler;
	using Unit = Apocalypse.Model.Entity.Unit;

	public class UIPlayerUnit : ProfiledMonoBehaviour
	{
		private readonly CompositeDisposable _disposables = new CompositeDisposable();

		public Text Armor;
		public Text Damage;
		public Text Health;
		public Text Stress;

		public void Setup(HumanUnit entity)
		{
			// Clear rather than Dispose keeps the composite usable, and it drops any earlier
			// unit's subscriptions so a reused panel follows only the new unit.
			Unsubscribe();

			entity.HitPoints.ProfiledSubscribe(x => Health.text = Fixed4X4.ToInt(x).ToString(), "UIPlayerUnit.1")
				.AddTo(_disposables);

			// A null armor shows "0"; otherwise one decimal, e.g. 2.5 gives "2.5". Stress below is
			// rounded up: 3.2 gives "4".
			entity.Armor.ProfiledSubscribe(x => Armor.text = x?.ShieldValue.ToString("0.0") ?? "0", "UIPlayerUnit.2")
				.AddTo(_disposables);

			entity.Stress.ProfiledSubscribe(x => Stress.text = Mathf.CeilToInt(x).ToString(), "UIPlayerUnit.3")
				.AddTo(_disposables);

			// The damage text depends on IsFunctional as well as Damage, so it is recomputed on
			// both Damage and State changes.
			entity.Damage.ProfiledSubscribe(x => UpdateDamage(entity), "UIPlayerUnit.4").AddTo(_disposables);
			entity.State.ProfiledSubscribe(x => UpdateDamage(entity), "UIPlayerUnit.5").AddTo(_disposables);

			// Deactivating the object triggers OnDisable, which clears every subscription, so the
			// panel needs Setup again to show anything.
			entity.IsAlive.Where(x => !x).ProfiledSubscribe(_ => { gameObject.SetActive(false); }, "UIPlayerUnit.6")
				.AddTo(_disposables);
		}

		private void Unsubscribe()
		{
			_disposables.Clear();
		}

		protected override void OnDestroy()
		{
			Unsubscribe();
			base.OnDestroy();
		}

		public void OnDisable()
		{
			Unsubscribe();
		}

		private void UpdateDamage(Unit entity)
		{
			// A unit that is not functional shows "---" instead of its damage value.
			Damage.text = entity.IsFunctional.Value ? entity.Damage.Value.ToString() : "---";
		}
	}
}
