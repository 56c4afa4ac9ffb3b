/*
 * Wires UI prefabs into a Zenject container in three ways. Panels used once are bound as
 * singletons built from a prefab. Elements created many times (progress bars, outlines, event
 * markers, unit HUDs, the change weapon window) get Zenject factories, and text popups get a plain
 * IFactory. The options view is chosen at registration time from a stored player setting, so
 * PlayerSettings must already be bound in the container before RegisterCustom runs.
 */
using Apocalypse.Model.Entity;
using Apocalypse.View.UI;
using Zenject;
using Apocalypse.Setup;

namespace Apocalypse.Settings.Prefabs
{
    [System.Serializable]
    public class UiPrefabs : IPrefabs, ICustomSetupLogic
    {
        public UIActionVisualizer UiActionVisualizerPrefab;
        public UIEventVisualizer UiEventVisualizer;
        public UISkillAreaVisualizer UiSkillAreaVisualizerPrefab;
        public UIBattleSessionTimer UiBattleSessionTimer;

        public MainUIControls UiControlsPrefab;
        /// <summary>
        /// Typed as plain Object because whichever of this and the options prefab below is chosen
        /// gets bound to IOptionsView.
        /// </summary>
        public UnityEngine.Object UiDebugViewPrefab;
        public UnityEngine.Object UiOptionsViewPrefab;
        public UIEnemyInfo UiEnemyInfoPrefab;

        public UIObjectOutline UiObjectOutline;
        public UIEventMarker UiEventMarker;
        public UIPlayerUnit UiPlayerUnitPrefab;
        public ProgressBarManager ProgressBarManagerPrefab;
        public UIProgressBar UiProgressBarPrefab;
        public UIResourceList UiResourceListViewPrefab;
        public TextPopupManager TextPopupManagerPrefab;
        public UITextPopup UiTextPopupPrefab;
        public UIWarnSign UiWarnSignPrefab;
        public UICropContainer UiCropContainerPrefab;
        public UIGameOver UiGameOverPrefab;
        public UIEndBattleSession UiEndBattleSessionPrefab;
        public UINotificationButton UiNotificationButtonPrefab;
        public UIChangeWeaponWindow UiChangeWeaponWindowPrefab;
        public UIUnitHud UiUnitHudPrefab;

        public void RegisterCustom(DiContainer container)
        {
            ToSinglePrefab<UIActionVisualizer>(container, UiActionVisualizerPrefab);
            ToSinglePrefab<UIEventVisualizer>(container, UiEventVisualizer);
            ToSinglePrefab<UISkillAreaVisualizer>(container, UiSkillAreaVisualizerPrefab);
            ToSinglePrefab<UIBattleSessionTimer>(container, UiBattleSessionTimer);
            ToSinglePrefab<UIResourceList>(container, UiResourceListViewPrefab);
            ToSinglePrefab<UIWarnSign>(container, UiWarnSignPrefab);
            ToSinglePrefab<UICropContainer>(container, UiCropContainerPrefab);
            ToSinglePrefab<UIPlayerUnit>(container, UiPlayerUnitPrefab);
            ToSinglePrefab<UIEnemyInfo>(container, UiEnemyInfoPrefab);
            ToSinglePrefab<MainUIControls>(container, UiControlsPrefab);
            
            // When the TechnicalDebugMode key is absent the default false applies, and the normal
            // options view is bound.
            var isDebugMode = container.Resolve<PlayerSettings>().GetOrDefault(PlayerSettingKey.TechnicalDebugMode, false);
            
            // Only one of the two prefabs is bound, and the choice is fixed once made. Changing
            // the setting afterwards does not swap the bound view.
            ToSinglePrefab<IOptionsView>(container, isDebugMode ? UiDebugViewPrefab : UiOptionsViewPrefab);
            ToSinglePrefab<ProgressBarManager>(container, ProgressBarManagerPrefab);
            ToSinglePrefab<TextPopupManager>(container, TextPopupManagerPrefab);
            ToSinglePrefab<UIGameOver>(container, UiGameOverPrefab);
            ToSinglePrefab<UIEndBattleSession>(container, UiEndBattleSessionPrefab);
            ToSinglePrefab<UINotificationButton>(container, UiNotificationButtonPrefab);
            
            container.BindFactory<UIProgressBar, UIProgressBar.Factory>().FromPrefab(UiProgressBarPrefab);
            container.BindFactory<UIObjectOutline, UIObjectOutline.Factory>().FromPrefab(UiObjectOutline);
            container.BindFactory<UIEventMarker, UIEventMarker.Factory>().FromPrefab(UiEventMarker);
            // This factory takes a HumanUnit argument, so each HUD is created for one specific
            // unit.
            container.BindFactory<HumanUnit, UIUnitHud, UIUnitHud.Factory>().FromPrefab(UiUnitHudPrefab);

            // Consumers ask for IFactory<UITextPopup> rather than a dedicated factory class, and
            // each call instantiates the popup prefab.
            container.BindIFactory<UITextPopup>().To<UITextPopup>().FromPrefab(UiTextPopupPrefab);
            // One pool of event markers is shared by everything that resolves it.
            container.Bind<UIEventMarker.Pool>().AsSingle();
            
            //unit extended ChangeWeapon
            container.BindFactory<UIChangeWeaponWindow, UIChangeWeaponWindow.Factory>().FromPrefab(UiChangeWeaponWindowPrefab);
        }

        /// <summary>
        /// Binds T to one instance made from the prefab, which every later request for T shares.
        /// </summary>
        private static void ToSinglePrefab<T>(IBinder container, UnityEngine.Object prefab)
        {
            container.Bind<T>().FromPrefab(prefab).AsSingle();
        }
    }
}
