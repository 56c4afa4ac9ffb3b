using Apocalypse.Services;
using Apocalypse.Settings;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace GameMenu.UI {
  /// <summary>
  /// Popup with the player's settings; each toggle shows the stored value and stores a change at
  /// once, the music's through the sound manager, which also turns it on or off. Opened with
  /// DoPauseGame the game stands still until the window closes.
  /// </summary>
  public class UISettingsWindow : UIWindowView<UISettingsWindow.Data> {
    public class Data {
      public bool DoPauseGame;
    }

    public new class Factory : Factory<UISettingsWindow>, IFactory<UIWindowView> {
      UIWindowView IFactory<UIWindowView>.Create() {
        return Create();
      }
    }

    [SerializeField] protected Toggle MusicToggle;
    [SerializeField] protected Toggle SingleClickSkillsToggle;
    [SerializeField] protected Button CloseButton;

    private IPlayerSettings _settings;
    private SoundManager _soundManager;
    private float _timeScaleBeforePause = -1f;

    [Inject]
    public void Construct(IPlayerSettings settings, SoundManager soundManager) {
      _settings = settings;
      _soundManager = soundManager;
    }

    public override void Show(Data data) {
      MusicToggle.isOn = _soundManager.IsMusicOn.Value;
      MusicToggle.OnValueChangedAsObservable().Skip(1)
        .ProfiledSubscribe(isOn => _soundManager.IsMusicOn.Value = isOn, "UISettingsWindow.IsMusicOn").AddTo(this);
      BindToggle(SingleClickSkillsToggle, PlayerSettingKey.IsSingleClickSkills, false);
      CloseButton.SubscribeOnClick(Close).AddTo(this);

      if (data != null && data.DoPauseGame) {
        _timeScaleBeforePause = Time.timeScale;
        Time.timeScale = 0f;
      }
    }

    private void BindToggle(Toggle toggle, PlayerSettingKey key, bool defaultValue) {
      toggle.isOn = _settings.GetOrDefault(key, defaultValue);
      toggle.OnValueChangedAsObservable().Skip(1)
        .ProfiledSubscribe(isOn => _settings.Set(key, isOn), "UISettingsWindow." + key).AddTo(this);
    }

    protected override void OnDestroy() {
      // The game runs on at the speed it had when the window paused it.
      if (_timeScaleBeforePause >= 0f) {
        Time.timeScale = _timeScaleBeforePause;
      }
      base.OnDestroy();
    }
  }
}
