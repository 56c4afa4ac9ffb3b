/*
 * Pools UITextPopup instances loaded from the UI/TextPopups resource path, placing them under a
 * given container object.
 */
using Apocalypse.Utils;
using Apocalypse.View.Utils;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.UI
{
    public class TextPopupPool : ResourcePool<UITextPopup, UITextPopup.Params>
    {
        public TextPopupPool(DiContainer container, Apocalypse.Utils.ILogger logger, Canvas mainCanvas, GameObject parentContainer) : base(
            container, "UI/TextPopups", 5, logger, parentContainer.transform, false)
        {
            // Moves that container under the main canvas and keeps its local transform values.
            parentContainer.transform.SetParent(mainCanvas.transform, false);
        }
    }
}
