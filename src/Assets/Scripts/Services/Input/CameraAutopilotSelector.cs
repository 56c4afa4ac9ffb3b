/*
 * Owns one autopilot per camera type and keeps exactly one of them enabled. At initialisation it
 * reads the player's auto-camera preference, falling back to the game default, and enables the
 * matching mode. Switching disables the previous mode before enabling the new one.
 */
using System.Collections.Generic;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Services.Input;
using Apocalypse.Settings;
using Apocalypse.Signals;
using Zenject;

namespace Assets.Scripts.Services.Input
{
    public class CameraAutopilotSelector : IInitializable
    {
        public enum CameraType
        {
            Manual,
            AutoSimple,
            AutoFull
        }

        public interface ICameraAutopilot
        {
            void Enable();
            void Disable();
        }
        
        private readonly Dictionary<CameraType, ICameraAutopilot> _cameras = new Dictionary<CameraType, ICameraAutopilot>();

        private ICameraAutopilot _currentCamera;
        private GameSettings _gameSettings;
        private IPlayerSettings _playerSettings;

        public CameraAutopilotSelector(CameraAutopilotManual manualCamera, CameraAutopilotAutoSimple autoSimpleCamera, CameraAutopilotAutoFull autoFullCamera, IPlayerSettings playerSettings, GameSettings gameSettings)
        {
            _playerSettings = playerSettings;
            _gameSettings = gameSettings;
            _cameras[CameraType.Manual] = manualCamera;
            _cameras[CameraType.AutoSimple] = autoSimpleCamera;
            _cameras[CameraType.AutoFull] = autoFullCamera;
        }

        public void Initialize()
        {
            // The stored player setting wins; the game setting is used only when the player has
            // none.
            var selection = _playerSettings.GetOrDefault(PlayerSettingKey.IsAutoCamera, _gameSettings.IsAutoCamera);
            SelectCamera(selection);
        }

        public void SelectCamera(bool isAutoCamera)
        {
            // This boolean overload chooses only between AutoSimple and Manual; AutoFull is
            // reachable only through the enum overload.
            SelectCamera(isAutoCamera ? CameraType.AutoSimple : CameraType.Manual);
        }

        public void SelectCamera(CameraType cameraType)
        {
            var camera = _cameras[cameraType];

            // Selecting the active mode again is a no-op, so it is not disabled and re-enabled.
            if (_currentCamera == camera)
                return;

            // Nothing is enabled yet on the first selection, so there is nothing to disable.
            if (_currentCamera != null)
                _currentCamera.Disable();

            _currentCamera = camera;
            _currentCamera.Enable();
        }
    }
}
