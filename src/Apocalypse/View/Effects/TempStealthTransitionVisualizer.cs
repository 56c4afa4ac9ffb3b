/*
 * Listens for VisibleForEnemy property updates from construction until Dispose. For any unit that
 * is not a SimpleFriendlyHuman, it finds that unit's view and attaches a new TempBlinkingUnit that
 * blinks it towards the new visibility.
 */
using System.Linq;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Services.Entity;
using Apocalypse.Services.Input;
using Apocalypse.Signals;
using Apocalypse.View.Entity;

namespace Apocalypse.View.Effects
{
  public class TempStealthTransitionVisualizer : System.IDisposable
  {
    private readonly UnitAlianceManager _unitAlianceManager;
    private readonly UpdatedEntityPropertySignal _updatedPropertySignal;
    private readonly EntityRootView _rootView;

    public TempStealthTransitionVisualizer(
      UnitAlianceManager unitAlianceManager, 
      UpdatedEntityPropertySignal updatedPropertySignal, 
      EntityRootView rootView)
    {
      _unitAlianceManager = unitAlianceManager;
      _updatedPropertySignal = updatedPropertySignal;
      _rootView = rootView;

      _updatedPropertySignal.Event += OnUpdatedProperty;
    }

    public void Dispose()
    {
      _updatedPropertySignal.Event -= OnUpdatedProperty;
    }

    private void OnUpdatedProperty(UpdatedEntityPropertySignal.Data data)
    {
      if(data.Property == AffectedProperty.VisibleForEnemy)
        TempOnStealthModeUpdated(data);
    }

    private void TempOnStealthModeUpdated(UpdatedEntityPropertySignal.Data data)
    {
      // The cast throws InvalidCastException if the updated entity is not a HumanUnit.
      var unit = (HumanUnit)data.Entity;
      // Units whose aliance is SimpleFriendlyHuman change visibility with no blinking.
      if (_unitAlianceManager.GetAliance(unit) == Aliance.SimpleFriendlyHuman)
      {
        return;
      }
      // Single throws when no view, or more than one view, belongs to the unit.
      var view = _rootView.GetViewList<BaseUnitView>().Single(x => x.GetUnit() == unit);
      var blinking = view.gameObject.GetComponent<TempBlinkingUnit>();
      if (blinking != null)
      {
        // Unity destroys the old component at the end of the frame, so its OnDestroy sets its own
        // target visibility after the new component's first call.
        UnityEngine.Object.Destroy(blinking);
      }

      // NewValue is unboxed, so it must hold a bool or the cast throws.
      var isToBecomeVisible = (bool)data.NewValue;
      var blinkingElement = view.gameObject.AddComponent<TempBlinkingUnit>();
      blinkingElement.Initialize(isToBecomeVisible);
    }
  }
}
