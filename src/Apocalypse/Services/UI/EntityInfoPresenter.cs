/*
 * Reacts to selection signals for resource places, resource generators, warning signs, enemy
 * robots, the core and crop containers by showing the matching info panel. Handlers are attached
 * in Initialize and detached in Dispose, which the container calls on this
 * IInitializable/IDisposable. Every handler first hides all panels through HideInfo and then fills
 * and shows its own, so at most one of these panels is active after any selection.
 */
using Apocalypse.Model.Entity;
using Apocalypse.Signals;
using Apocalypse.View.UI;

using Zenject;

namespace Apocalypse.Services.UI
{
    /// <summary>
    /// Отвечает за отображение разных элементов UI в связи с выбором пользователем объектов в игре 
    /// (на данный момент пехотные мобы и Core) и получения игровых событий
    /// </summary>
    public class EntityInfoPresenter : IInitializable, System.IDisposable
    {
        private readonly ResourcePlaceSelectedSignal _resourceSelectedSignal;
        private readonly ResourceGeneratorSelectedSignal _resourceSupplySelectedSignal;
        private readonly EnemyRobotSelectedSignal _enemyRobotSelectedSignal;
        private readonly CoreSelectedSignal _coreSelectedSignal;
        private readonly WarnSignSelectedSignal _warnSignSelectedSignal;
        private readonly CropContainerSelectedSignal _cropContainerSelectedSignal;
        private readonly UIResourceList _uiResourceList;
        private readonly UIWarnSign _uiWarnSign;
        private readonly UIPlayerUnit _uiPlayerUnit;
        private readonly UIEnemyInfo _uiEnemyInfo;
        private readonly UICropContainer _uiCropContainer;

        /// <summary>
        /// Only stores dependencies; nothing reacts to selections until Initialize has run.
        /// </summary>
        public EntityInfoPresenter(
            ResourcePlaceSelectedSignal resourceSelectedSignal,
            ResourceGeneratorSelectedSignal resourceSupplySelectedSignal,
            WarnSignSelectedSignal warnSignSelectedSignal,
            EnemyRobotSelectedSignal enemyRobotSelectedSignal,
            CoreSelectedSignal coreSelectedSignal,
            UIResourceList uiResourceList,
            UIWarnSign uiWarnSign,
            UIPlayerUnit uiPlayerUnit,
            UIEnemyInfo uiEnemyInfo,
            CropContainerSelectedSignal cropContainerSelectedSignal,
            UICropContainer uiCropContainer)
        {
            _resourceSelectedSignal = resourceSelectedSignal;
            _resourceSupplySelectedSignal = resourceSupplySelectedSignal;
            _enemyRobotSelectedSignal = enemyRobotSelectedSignal;
            _coreSelectedSignal = coreSelectedSignal;
            _warnSignSelectedSignal = warnSignSelectedSignal;
            _uiResourceList = uiResourceList;
            _uiWarnSign = uiWarnSign;
            _uiPlayerUnit = uiPlayerUnit;
            _uiEnemyInfo = uiEnemyInfo;
            _cropContainerSelectedSignal = cropContainerSelectedSignal;
            _uiCropContainer = uiCropContainer;
        }

        /// <summary>
        /// Detaches the same handlers attached in Initialize; removing a handler that was never
        /// added does nothing.
        /// </summary>
        public void Dispose()
        {
            _resourceSelectedSignal.Event -= ShowResourcePlaceInfo;
            _resourceSupplySelectedSignal.Event -= ShowResourceGeneratorInfo;
            _warnSignSelectedSignal.Event -= ShowWarnSignInfo;
            _enemyRobotSelectedSignal.Event -= ShowEnemyRobotInfo;
            _coreSelectedSignal.Event -= ShowCoreInfo;
            _cropContainerSelectedSignal.Event -= ShowCropContainerInfo;
        }

        public void Initialize()
        {
            _resourceSelectedSignal.Event += ShowResourcePlaceInfo;
            _resourceSupplySelectedSignal.Event += ShowResourceGeneratorInfo;
            _warnSignSelectedSignal.Event += ShowWarnSignInfo;
            _enemyRobotSelectedSignal.Event += ShowEnemyRobotInfo;
            _coreSelectedSignal.Event += ShowCoreInfo;
            _cropContainerSelectedSignal.Event += ShowCropContainerInfo;
        }

        /// <summary>
        /// Crop containers show only their label as text, while enemy robots get a Setup call.
        /// </summary>
        private void ShowCropContainerInfo(CropContainer cropContainer)
        {
            // Hiding before filling matters because the resource-list panel is shared. It is
            // switched off and then back on with new content, which re-runs its enable logic.
            HideInfo();

            _uiCropContainer.Text.text = cropContainer.Label;
            _uiCropContainer.gameObject.SetActive(true);
        }

        private void ShowEnemyRobotInfo(RobotUnit robotUnit)
        {
            HideInfo();

            _uiEnemyInfo.Setup(robotUnit);
            _uiEnemyInfo.gameObject.SetActive(true);
        }

        private void ShowCoreInfo(CoreUnit entity)
        {
            HideInfo();

            // The core, resource generators and resource places share one resource-list panel, and
            // the Setup overload chosen by the argument type decides its content.
            _uiResourceList.Setup(entity);
            _uiResourceList.gameObject.SetActive(true);
        }

        private void ShowResourceGeneratorInfo(ResourceGenerator entity)
        {
            HideInfo();

            _uiResourceList.Setup(entity);
            _uiResourceList.gameObject.SetActive(true);
        }

        private void ShowResourcePlaceInfo(ResourcePlace entity)
        {
            HideInfo();

            _uiResourceList.Setup(entity);
            _uiResourceList.gameObject.SetActive(true);
        }

        private void ShowWarnSignInfo(WarnSign entity)
        {
            HideInfo();

            _uiWarnSign.Text.text = entity.Label;
            _uiWarnSign.gameObject.SetActive(true);
        }

        /// <summary>
        /// Turns off every panel this presenter holds, including the player-unit panel, which none
        /// of these handlers show, so any selection handled here also closes it.
        /// </summary>
        private void HideInfo()
        {
            _uiWarnSign.gameObject.SetActive(false);
            _uiResourceList.gameObject.SetActive(false);
            _uiPlayerUnit.gameObject.SetActive(false);
            _uiEnemyInfo.gameObject.SetActive(false);
            _uiCropContainer.gameObject.SetActive(false);
        }
    }
}
