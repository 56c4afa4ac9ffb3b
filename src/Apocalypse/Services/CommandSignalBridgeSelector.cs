/*
 * Switches input handling between default mode and skill mode each time SwitchUIToSkillModeSignal
 * fires. A non-null skill turns off double-tap recording and the default bridge, then enables the
 * skill bridge; a null skill turns the first two back on and passes nulls so the skill bridge only
 * tears down its session. Initialize attaches the handler and Dispose detaches it.
 */
using System;
using Apocalypse.Signals;
using Zenject;

namespace Apocalypse.Services
{
  public class CommandSignalBridgeSelector : IInitializable, IDisposable
  {
    private readonly CommandSignalBridgeInDefaultMode _commandSignalBridgeInDefaultMode;
    private readonly CommandSignalBridgeInSkillMode _commandSignalBridgeInSkillMode;
    private readonly IGestureProcessor _gestureProcessor;
    private readonly SwitchUIToSkillModeSignal _switchUISkillModeSignal;
    

    [Inject]
    public CommandSignalBridgeSelector(
        SwitchUIToSkillModeSignal switchUISkillModeSignal,
        CommandSignalBridgeInDefaultMode commandSignalBridgeInDefaultMode,
        CommandSignalBridgeInSkillMode commandSignalBridgeInSkillMode,
        IGestureProcessor gestureProcessor)
    {
      _switchUISkillModeSignal = switchUISkillModeSignal;

      _commandSignalBridgeInDefaultMode = commandSignalBridgeInDefaultMode;
      _commandSignalBridgeInSkillMode = commandSignalBridgeInSkillMode;
      _gestureProcessor = gestureProcessor;
    }

    public void Dispose()
    {
      _switchUISkillModeSignal.Event -= SwitchUIToSkillMode;
    }

    public void Initialize()
    {
      _switchUISkillModeSignal.Event += SwitchUIToSkillMode;
    }

    private void SwitchUIToSkillMode(SwitchUIToSkillModeSignal.Data data)
    {
      if (data.Skill != null)
      {
        _gestureProcessor.EnableDoubleTapRecording(false);
        _commandSignalBridgeInDefaultMode.Enable(false);
        _commandSignalBridgeInSkillMode.Enable(data.Skill, data.CancelSkillArea);
      }
      else
      {
        _gestureProcessor.EnableDoubleTapRecording(true);
        _commandSignalBridgeInDefaultMode.Enable(true);
        _commandSignalBridgeInSkillMode.Enable(null, null);
      }
    }
  }
}
