/*
 * Asks for the next unit to be selected when this element is clicked, without moving the camera to
 * it.
 */
using Apocalypse.GameMenu.Service;
using Apocalypse.View.Profiler;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace Apocalypse.View.UI
{
    public class UINextUnitButton : ProfiledMonoBehaviour, IPointerClickHandler
    {
        SelectNextUnitSignal.Trigger _selectNextUnitSignal;

        public void OnPointerClick(PointerEventData eventData)
        {
            // RecenterOnUnit is false, so the selection changes while the view stays where it is.
            _selectNextUnitSignal.Fire(new SelectNextUnitSignal.Data { RecenterOnUnit = false });
        }

        [Inject]
        public void Construct(SelectNextUnitSignal.Trigger nextUnitSignal)
        {
            _selectNextUnitSignal = nextUnitSignal;
        }
    }
}
