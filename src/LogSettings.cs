/*
 * Holds whether network packets are logged, which is true until a config arrives. The class
 * subscribes to the config-loaded signal on construction and unsubscribes on Dispose. When the
 * loaded config is GameSettings, the flag is forced on in the editor and otherwise follows the
 * setting.
 */
using System;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Signals;

// ReSharper disable once CheckNamespace
public class LogSettings : IDisposable
{
    private readonly ConfigLoadedSignal _configLoadedSignal;

    public LogSettings(ConfigLoadedSignal configLoadedSignal)
    {
        IsToLogNetworkPackets = true;
        _configLoadedSignal = configLoadedSignal;
        _configLoadedSignal.Event += OnConfigLoadedSignal;
    }

    public bool IsToLogNetworkPackets { get; private set; }

    public void Dispose()
    {
        _configLoadedSignal.Event -= OnConfigLoadedSignal;
    }

    private void OnConfigLoadedSignal(ConfigLoadedSignal.Data data)
    {
        if (data.Config is GameSettings gameSettings) {
            IsToLogNetworkPackets = UnityEngine.Application.isEditor || gameSettings.IsToLogNetworkPackets;

            // This can only show the button; a false setting leaves its current state unchanged.
            if (gameSettings.DebugShowLogButtonOnStart) {
                LogPanelViewAdapter.ShowDebugLogButton(true);
            }
        }
    }
}
