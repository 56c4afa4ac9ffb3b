/*
 * A button that stays hidden until the show-cancel signal asks for it. Clicking it fires the
 * cancel-skill trigger and hides the button again.
 */
using Apocalypse.Signals;
using Apocalypse.View.Profiler;
using Zenject;

namespace Apocalypse.View.UI
{
    public class TempUiActivateSkillModeButton : ProfiledMonoBehaviour
    {
        private TempCancelSkillSignal.Trigger _tempCancelSkillSignalTrigger;
        private TempShowCancelSkillButtonSignal _showCancelSkillButtonSignal;

        [Inject]
        private void Construct(TempCancelSkillSignal.Trigger tempCancelSkillSignalTrigger,
            TempShowCancelSkillButtonSignal showCancelSkillButtonSignal)
        {
            _tempCancelSkillSignalTrigger = tempCancelSkillSignalTrigger;
            _showCancelSkillButtonSignal = showCancelSkillButtonSignal;
            _showCancelSkillButtonSignal.Event += ShowCancelSkillButtonSignalOnEvent;

            // The button starts hidden, so it stays off screen until a show signal with true
            // arrives.
            gameObject.SetActive(false);
        }

        private void ShowCancelSkillButtonSignalOnEvent(bool isToShow)
        {
            gameObject.SetActive(isToShow);
        }

        public void Click()
        {
            // The button hides itself right after firing, without waiting for a show signal with
            // false.
            _tempCancelSkillSignalTrigger.Fire();
            gameObject.SetActive(false);
        }
    }
}
