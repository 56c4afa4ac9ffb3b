/*
 * Window offering to replace a unit's weapon with another one. Show fills in the new weapon's
 * name, places a model from ViewFactory under _weaponPlace, and builds a table comparing damage,
 * range, fire rate and push chance against the old weapon. Pressing yes fires the clear-container
 * signal and then the change-weapon signal with the data from Show. Both buttons also close the
 * window through the handlers subscribed in Awake.
 */
using Apocalypse.Data;
using Apocalypse.Services;
using Apocalypse.Services.UI;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Effects;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class UIChangeWeaponWindow : UIWindowView<ChangeWeaponWindowData>
{
	[SerializeField] private Button _yesButton;
	[SerializeField] private Button _noButton;
	
	[SerializeField] private GameObject _weaponPlace;
	[SerializeField] private Text _weaponName;
	[SerializeField] private Transform _comparsionTable;

	private ChangeWeaponSignal.Trigger _changeWeaponSignal;
	private ClearContainerSignal.Trigger _closeContainerSignal;
	private ViewFactory _viewFactory;

	void Awake()
	{
		_yesButton.SubscribeOnClick(YesButtonClick).AddTo(this);
		_noButton.SubscribeOnClick(NoButtonClick).AddTo(this);
	}
	
	[Inject]
	void Construct(ViewFactory viewFactory, ChangeWeaponSignal.Trigger changeWeaponSignal, ClearContainerSignal.Trigger closeContainerSignal)
	{
		_changeWeaponSignal = changeWeaponSignal;
		_closeContainerSignal = closeContainerSignal;
		_viewFactory = viewFactory;
	}

	public override void Show(ChangeWeaponWindowData data)
	{
		// This subscription is added on every Show, alongside the close handler from Awake, and
		// captures this call's data.
		_yesButton.SubscribeOnClick( () =>
		{
			_closeContainerSignal.Fire(new ClearContainerSignal.Data{Unit = data.Unit, CropContainer = data.CropContainer});
			_changeWeaponSignal.Fire(new ChangeWeaponSignal.Data{Unit = data.Unit, NewWeapon = data.NewWeapon});
		}).AddTo(this);
		
		// Strips the prefix and turns underscores into spaces, e.g. "Weapon_Long_Rifle" becomes
		// "Long Rifle".
		_weaponName.text = data.NewWeapon.ConfigId.Replace("Weapon_", string.Empty).Replace("_", " ");
		
		var model = _viewFactory.CreateModelForWeapon(data.NewWeapon.ConfigId);
		model.transform.SetParent(_weaponPlace.transform, false);

		SetupComparsionTable(data.OldWeapon, data.NewWeapon);
	}
	
	void SetupComparsionTable(Apocalypse.Model.Weapon oldWeapon, Apocalypse.Model.Weapon newWeapon)
	{
		var transform = _comparsionTable;
		SetupComparsionLine(transform.FindChild("Damage"), oldWeapon.Damage.From, newWeapon.Damage.From);
		SetupComparsionLine(transform.FindChild("Range"), oldWeapon.AttackDistance.Value, newWeapon.AttackDistance.Value);
		// Fire rate is shown as 1 / (AttackCooldownTicks * 0.2), so 10 ticks gives 0.5 and 5 ticks
		// gives 1.
		SetupComparsionLine(transform.FindChild("FireRate"), (1f / (oldWeapon.AttackCooldownTicks * 0.2f)), (1f / (newWeapon.AttackCooldownTicks * 0.2f)));
		SetupComparsionLine(transform.FindChild("PushChance"), oldWeapon.PushChance, newWeapon.PushChance);
	}
	
	/// <summary>
	/// Expects child objects named ParameterValue and Comparsion with Text components. Differences
	/// under 0.0001 read "(the same)" in black; otherwise the line shows the sign and absolute
	/// difference, green when the new value is higher, e.g. old 12 and new 10.5 gives "(-1.5)" in
	/// red.
	/// </summary>
	void SetupComparsionLine(Transform line, float oldValue, float newValue)
	{
		var parameter = line.FindChild("ParameterValue").GetComponent<Text>();
		var comparsion = line.FindChild("Comparsion").GetComponent<Text>();

		parameter.text = string.Format("{0:0.##}", newValue);
		var compare = newValue - oldValue;
		var absCompare = Mathf.Abs(compare);

		if (absCompare < 0.0001f)
		{
			comparsion.text = "(the same)";
			comparsion.color = Color.black;
		}
		else
		{
			var more = compare > 0;
			comparsion.text = string.Format("({0}{1:0.##})", more ? "+" : "-", absCompare);
			comparsion.color = more ? Color.green : Color.red;
		}
	}

	private void YesButtonClick()
	{
		Close();
	}

	private void NoButtonClick()
	{
		Close();
	}

	public class Factory: Zenject.Factory<UIChangeWeaponWindow>, Zenject.IFactory<UIWindowView>, Zenject.IFactory
	{
		/// <summary>
		/// Explicit interface implementation, so this factory can serve wherever a generic
		/// UIWindowView factory is expected.
		/// </summary>
		UIWindowView Zenject.IFactory<UIWindowView>.Create()
		{
			return base.Create();
		}
	}
}
