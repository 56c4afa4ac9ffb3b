/*
 * Drives a matchmaking start button. After Zenject calls Construct, Init binds the start button
 * and the optional cancel button for a non-null mode. For Bots2X2 or a null mode it shows the
 * stored efficiency level plus one on the label. Pressing start plays the activate animation, runs
 * a per-frame timer display and shows a 1/N queue. It also subscribes to the progress and cancel
 * signals and publishes the mode on the activate stream. Pressing cancel only fires the cancel
 * trigger; matchmaking ends when the cancel signal comes back, or on destroy.
 */
using System;
using System.Linq;
using Apocalypse.GameMenu.Service;
using Apocalypse.GameMenu.UI;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Reports;
using Apocalypse.Services;
using Apocalypse.Settings;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using Apocalypse.View.UI.Components;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace GameMenu.UI {
  public class UIBattleButtonWidget: ProfiledMonoBehaviour
  {
      [SerializeField] protected Button StartButton;
      [SerializeField] protected Sprite DisabledSprite;
      [SerializeField] protected Button CancelButton;
      [SerializeField] protected Text TimerTextLabel;
      [SerializeField] protected Text QueueTextLabel;
      [SerializeField] protected Animator Animator;

      [SerializeField] protected string ActivateAnimation = "activate";
      [SerializeField] protected string DeactivateAnimation = "deactivate";

      private LegacyGameMode _gameMode;

      private MatchmakingProgressSignal _matchmakingProgressSignal;
      private UICancelMatchmakingSignal.Trigger _cancelMatchmakeSignalTrigger;
      private GameSettings _gameSettings;
      private IPlayerSettings _playerSettings;

    /// <summary>
    /// Emits the current mode on each start press; listeners reach it through
    /// OnActivateAsObservable.
    /// </summary>
    private readonly ISubject<LegacyGameMode> _activateStream = new Subject<LegacyGameMode>();


    private float _waitingStartTime;
      private UICancelMatchmakingSignal _cancelMatchmakingSignal;
      private IDisposable _updateStream;

      [Inject]
      public void Construct(MatchmakingProgressSignal matchmakingProgressSignal, UICancelMatchmakingSignal cancelMatchmakingSignal, UICancelMatchmakingSignal.Trigger cancelMatchmakeSignalTrigger, IPlayerSettings playerSettings, GameSettings gameSettings) {
        _cancelMatchmakingSignal = cancelMatchmakingSignal;
        _playerSettings = playerSettings;
        _gameSettings = gameSettings;
        _cancelMatchmakeSignalTrigger = cancelMatchmakeSignalTrigger;
        _matchmakingProgressSignal = matchmakingProgressSignal;
      }

      public void Init(LegacyGameMode gameMode) {
      _gameMode = gameMode;

      // With a null mode no click handlers are bound, so the buttons do nothing.
      if (gameMode != null) {
        StartButton.OnPointerClickAsObservable().ProfiledSubscribe(_ => Activate(), "UIBattleButtonWidget.StartButton.OnClick").AddTo(this);
        if(CancelButton != null)
          CancelButton.OnPointerClickAsObservable().ProfiledSubscribe(_ => Deactivate(), "UIBattleButtonWidget.CancelButton.OnClick").AddTo(this);
      }

      if (gameMode == LegacyGameMode.Bots2X2 || gameMode == null) {
       var label = StartButton.GetComponentInChildren<LocalisedLabel>();
        int effLevel = _playerSettings.GetOrDefault(PlayerSettingKey.PlayerEfficiencyLevel, 0);
        // Example: a stored level of 0, which is also the default when unset, shows 1.
        label.UpdateText(effLevel+1);
      }
    }
    
    private void MatchmakingProgressSignalOnEvent(MatchmakingProgressSignal.Data data) {
      UpdateMatchQueue(data.PlayerCount);
    }

    private void UpdateMatchQueue(int playerCount) {
      if(QueueTextLabel != null) {
        // Example: Slots {2, 2} sums to 4, so a count of 3 shows "3/4".
        var numSlots = _gameMode.Slots.Sum();
        QueueTextLabel.text = $"{playerCount}/{numSlots}";
      }
    }

    private void Activate() {
      StartMatchmaking();

      // The signal handlers stay attached only while matchmaking runs; EndMatchmaking detaches
      // them.
      _matchmakingProgressSignal.Event += MatchmakingProgressSignalOnEvent;
      _cancelMatchmakingSignal.Event += CancelMatchmakeSignalOnEvent;

      _activateStream.OnNext(_gameMode);
    }

    private void Deactivate() {
      // This does not end matchmaking itself: EndMatchmaking runs when the signal reaches
      // CancelMatchmakeSignalOnEvent, which Activate subscribed.
      _cancelMatchmakeSignalTrigger.Fire();
    }

    private void StartMatchmaking() {
      if (Animator != null) {
        Animator.Play(ActivateAnimation);
      }
      // realtimeSinceStartup ignores Time.timeScale, so the timer keeps counting while the game is
      // paused.
      _waitingStartTime = Time.realtimeSinceStartup;
      _updateStream = Observable.EveryUpdate().ProfiledSubscribe(_ => {

        var timeSpan = TimeSpan.FromSeconds(Time.realtimeSinceStartup - _waitingStartTime);
        if (TimerTextLabel != null) {
          // Example: 75 seconds gives "1 : 15"; Minutes is only the minute component, so the
          // display wraps after an hour.
          TimerTextLabel.text = $"{timeSpan.Minutes:0} : {timeSpan.Seconds:00}";
        }
      }, "UIBattleButtonWidget.UpdateMatchmaking").AddTo(this);

      // Shows 1 of the total until a progress signal reports a count.
      UpdateMatchQueue(1);
    }

    private void EndMatchmaking() {
      if (Animator != null) {
        Animator.Play(DeactivateAnimation);
      }

      _matchmakingProgressSignal.Event -= MatchmakingProgressSignalOnEvent;
      _cancelMatchmakingSignal.Event -= CancelMatchmakeSignalOnEvent;
      // Guarded because OnDestroy also calls EndMatchmaking, possibly before any matchmaking
      // started; removing handlers that were never added is harmless for C# events.
      if (_updateStream != null) {
        _updateStream.Dispose();
        _updateStream = null;
      }
    }

    private void CancelMatchmakeSignalOnEvent() {
      EndMatchmaking();
    }

    /// <summary>
    /// Only the start button changes; the cancel button and any running matchmaking are left as
    /// they are.
    /// </summary>
    public void Disable() {
      StartButton.interactable = false;
      StartButton.image.sprite = DisabledSprite;
    }

    public IObservable<LegacyGameMode> OnActivateAsObservable() {
      return _activateStream.AsObservable();
    }

    protected override void OnDestroy() {
      base.OnDestroy();
      EndMatchmaking();
    }
  }
}
