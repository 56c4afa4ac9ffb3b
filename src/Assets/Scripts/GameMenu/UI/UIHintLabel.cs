/*
 * Shows a random hint, taken from a localised string split on '|', writing the same text to both
 * labels. Construct loads and splits the hints and shows one. Each click on the hint button
 * reports a business event and switches the hint, and re-enabling the object also switches it once
 * hints are loaded. With two or more hints, a new pick avoids repeating the last index for up to
 * 50 draws.
 */
using Apocalypse.View.Profiler;
using Assets.Scripts.Services.LevelInit;
using Apocalypse.Reports;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.GameMenu.UI {
  public class UIHintLabel: ProfiledMonoBehaviour
  {
    [SerializeField] protected Button SwitchHintButton;
    [SerializeField] protected Text HintLabel; // for correct controller work
    [SerializeField] protected Text SecondLabel; // fake hint label for the better UX look
    [SerializeField] protected string HintStringId;
    private string[] _hints;
    private int _lastHintIdx;

    private LocalisationService _localisation;
    private IBusinessEventReporter _businessEventReporter;

    protected void Awake() {
      SwitchHintButton.OnClickAsObservable().ProfiledSubscribe(_ => {
        _businessEventReporter.ReportEvent("Click hint");
        SwitchHint();
      }, "UIHintLabel.SwitchHintButton.OnClick").AddTo(this);
    }

    protected void OnEnable() {
      // _hints stays null until Construct runs, so switching is skipped before then.
      if (_hints != null) {
        SwitchHint();
      }
    }

    [Inject]
    public void Construct(LocalisationService localisation, IBusinessEventReporter businessEventReporter) {
      _localisation = localisation;
      _businessEventReporter = businessEventReporter;
      _hints = _localisation.GetTextById(HintStringId).Split('|');
      SwitchHint();
    }

    private void SwitchHint() {
      if (_hints.Length < 1) {
        return;
      }
      if (_hints.Length == 1) {
        SetHint(0);
        return;
      }

      var newHintIdx = _lastHintIdx;
      // Example: with 3 hints and last index 1, Random.Range(0, 3) is redrawn until it gives 0 or
      // 2; after 50 draws the last value is kept, even if it repeats.
      var limit = 50;
      while (newHintIdx == _lastHintIdx && limit-- > 0)
        newHintIdx = Random.Range(0, _hints.Length);
      SetHint(newHintIdx);
    }

    private void SetHint(int hintIdx) {
      _lastHintIdx = hintIdx;
      var hintText = _hints[hintIdx];
      HintLabel.text = hintText;
      SecondLabel.text = hintText;
    }
  }
}
