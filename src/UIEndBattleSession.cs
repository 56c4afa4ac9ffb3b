/*
 * Fills and animates the end-of-battle screen. Construct receives the services and session data,
 * groups the score texts into lines and hooks up OnUpdate; Setup must then run to set the caption,
 * button, score numbers and player rows from the result. OnUpdate fades the score lines in one
 * after another, and a mouse click shows them all and stops updating. Player rows are clones of an
 * ally or enemy template, filled with a name and one icon per unit that marks whether the unit is
 * still functional.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Bootstrap;
using Apocalypse.Commands.Game;
using Apocalypse.Model.Entity;
using Apocalypse.Reports;
using Apocalypse.Services;
using Apocalypse.Services.Network;
using Apocalypse.View.Profiler;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using StatsData = Apocalypse.Services.PlayerScoreCalculator.AlianceWinLoseData;

public class UIEndBattleSession : ProfiledMonoBehaviour
{
    /// <summary>
    /// Fade rate per second. In OnUpdate it also scales the stagger, so line i always starts i
    /// seconds in whatever this value is.
    /// </summary>
    [SerializeField]
    readonly float _timeToAppearScoreLine = 1.5f;

    [SerializeField]
    private UIEndBattlePlayerRecord _allyPlayerRecord;

    [SerializeField]
    private UIEndBattlePlayerRecord _enemyPlayerRecord;

    [SerializeField]
    private Transform _allyPanel;

    [SerializeField]
    private Transform _enemyPanel;

    [SerializeField]
    private Text _caption;

    [SerializeField]
    private Text _scoreLiveUnitsLabel;

    [SerializeField]
    private Text _scoreLiveUnits;

    [SerializeField]
    private Text _scoreKillsLabel;

    [SerializeField]
    private Text _scoreKills;

    [SerializeField]
    private Text _scoreTotalLabel;

    [SerializeField]
    private Text _scoreTotal;

    [SerializeField]
    private Text _buttonText;

    [SerializeField]
    private Image _buttonImage;

    [SerializeField]
    private Color _winTextColor;

    [SerializeField]
    private Color _loseTextColor;

    [SerializeField]
    private Color _drawTextColor;

    [SerializeField]
    private Color _loseButtonColor;

    [SerializeField]
    private Color _winButtonColor;

    private ISceneLoader _sceneLoader;
    private IBusinessEventReporter _businessEventReporter;
    private float? _startTime;
    /// <summary>
    /// Score rows in reveal order: kills, live units, total. Item1 is the value text and Item2 is
    /// its label.
    /// </summary>
    private Tuple<Text, Text>[] _scoreLines;
    /// <summary>
    /// Color of the live-units text at construction, reused for every line with only the alpha
    /// changed.
    /// </summary>
    private Color _scoreColor;
    private GameSessionData _sessionData;
    /// <summary>
    /// Alliances still alive at game over, read by CustomizePlayerRecord to mark surviving units.
    /// </summary>
    private List<CheckGameOverCommand.LiveAliance> _liveAliances;

    [Inject]
    public void Construct(
        ISceneLoader sceneLoader,
        IBusinessEventReporter businessEventReporter,
        GameSessionData sessionData)
    {
        _businessEventReporter = businessEventReporter;
        _sceneLoader = sceneLoader;
        _sessionData = sessionData;
        // Needs the serialized texts assigned before injection runs.
        _scoreLines = new[]
        {
            new Tuple<Text, Text>(_scoreKills, _scoreKillsLabel),
            new Tuple<Text, Text>(_scoreLiveUnits, _scoreLiveUnitsLabel),
            new Tuple<Text, Text>(_scoreTotal, _scoreTotalLabel)
        };
        _scoreColor = _scoreLiveUnits.color;

        // Routes the inherited Update hook to OnUpdate.
        Update = OnUpdate;
    }

    public void ClickNewGame()
    {
        _sceneLoader.Load(Scene.GameLobby);
    }
    /// <summary>
    /// Throws for an unknown win state before anything is reported. Draw sets the caption color but
    /// keeps the button's current color.
    /// </summary>
    public void Setup(
        StatsData data,
        List<CheckGameOverCommand.LiveAliance> liveAliances)
    {
        string reportResult;
        switch (data.AlianceWinState)
        {
            case PlayerScoreCalculator.AlianceWinState.Win:
                _caption.text = "★  VICTORY  ★";
                reportResult = "Victory";
                _buttonText.text = "ONCE MORE";
                _caption.color = _winTextColor;
                _buttonImage.color = _winButtonColor;
                break;
            case PlayerScoreCalculator.AlianceWinState.Lose:
                _caption.text = "DEFEAT";
                reportResult = "Lose";
                _buttonText.text = "REVENGE!";
                _caption.color = _loseTextColor;
                _buttonImage.color = _loseButtonColor;
                break;
            case PlayerScoreCalculator.AlianceWinState.Draw:
                _caption.text = "DRAW";
                reportResult = "Draw";
                _buttonText.text = "TRY AGAIN";
                _caption.color = _drawTextColor;
                break;
            default:
                throw new ArgumentOutOfRangeException("data", data, null);
        }

        _businessEventReporter.ReportUserScreen(reportResult);

        _scoreLiveUnits.text = GetScoreText("Units", data.LocalPlayerScore.ScoreByLiveUnitCount);
        _scoreKills.text = GetScoreText("Kills", data.LocalPlayerScore.ScoreByKillUnitCount);
        _scoreTotal.text = data.LocalPlayerScore.Summary.ToString();

        for (var i = 0; i < _scoreLines.Length; i++)
        {
            var scoreLine = _scoreLines[i];
            // Every line starts fully transparent so OnUpdate can fade it in.
            scoreLine.Item1.color = new Color(_scoreColor.r, _scoreColor.g, _scoreColor.b, 0.0f);
            scoreLine.Item2.color = new Color(_scoreColor.r, _scoreColor.g, _scoreColor.b, 0.0f);
        }

        // Practice mode overrides the button text chosen above and hides the total value; the
        // total's label stays active.
        if (_sessionData.GameMode == GameSessionData.Mode.Practice)
        {
            _buttonText.text = "COMPLETED";
            _scoreTotal.gameObject.SetActive(false);
        }

        // Must be stored before DrawPlayerRecords, which reads it through CustomizePlayerRecord.
        _liveAliances = liveAliances;
        DrawPlayerRecords();
    }

    /// <summary>
    /// The clock starts on the first frame this runs, not at Setup. Example with the default 1.5 at
    /// 1 s elapsed: timeScore is 1.5, so kills has alpha 1.5, live units 0 and total -1.5.
    /// </summary>
    private void OnUpdate()
    {
        if (!_startTime.HasValue)
        {
            _startTime = Time.time;
        }
        var elapsedTime = Time.time - _startTime.Value;
        var timeScore = elapsedTime * _timeToAppearScoreLine;
        for (var i = 0; i < _scoreLines.Length; i++)
        {
            var scoreLine = _scoreLines[i];
            var offsetTime = timeScore - i * _timeToAppearScoreLine;
            var alpha = offsetTime;
            scoreLine.Item1.color = new Color(_scoreColor.r, _scoreColor.g, _scoreColor.b, alpha);
            scoreLine.Item2.color = new Color(_scoreColor.r, _scoreColor.g, _scoreColor.b, alpha);
        }
        // A click ends the animation. Disabling the component stops further updates, and every
        // line is set to full alpha, since the three-argument Color has alpha 1.
        if (Input.GetMouseButtonDown(0))
        {
            enabled = false;
            for (var i = 0; i < _scoreLines.Length; i++)
            {
                _scoreLines[i].Item1.color = new Color(_scoreColor.r, _scoreColor.g, _scoreColor.b);
                _scoreLines[i].Item2.color = new Color(_scoreColor.r, _scoreColor.g, _scoreColor.b);
            }
        }
    }

    private string GetScoreText(string label, PlayerScoreCalculator.PlayerScore.ScoreParts score)
    {
        return score.Result.ToString();
    }

    private string GetVictoryScoreText(
        PlayerScoreCalculator.AlianceWinState winState,
        int score)
    {
        if (winState == PlayerScoreCalculator.AlianceWinState.Lose)
        {
            return string.Empty;
        }

        string status = winState == PlayerScoreCalculator.AlianceWinState.Win ? "Victory" : "Draw";

        return string.Format("{0} = {1}", status, score);
    }

    private void DrawPlayerRecords()
    {
        // Single throws unless exactly one alliance contains the local player; every other
        // alliance counts as enemy.
        var localAliance = _sessionData.PvpPlayerAliances.Aliances.Single(x => x.Players.Any(p => p.PlayerId == _sessionData.PlayerId));
        var enemyAliances = _sessionData.PvpPlayerAliances.Aliances.Where(x => x != localAliance);

        // Ordering by the boolean puts false first, so the local player's row comes before the
        // allies' rows.
        var reorderedAliance = localAliance.Players.OrderBy(x => x.PlayerId != _sessionData.PlayerId);
        foreach (var player in reorderedAliance)
        {
            var playerRecord = Instantiate(_allyPlayerRecord, _allyPanel);
            CustomizePlayerRecord(playerRecord, player);
        }

        foreach (var player in enemyAliances.SelectMany(x => x.Players))
        {
            var playerRecord = Instantiate(_enemyPlayerRecord, _enemyPanel);
            CustomizePlayerRecord(playerRecord, player);
        }

        // The templates are hidden only after cloning, so the clones keep the templates' earlier
        // active state.
        _allyPlayerRecord.gameObject.SetActive(false);
        _enemyPlayerRecord.gameObject.SetActive(false);
    }

    private void CustomizePlayerRecord(UIEndBattlePlayerRecord playerRecord, BattlePlayerData player)
    {
        playerRecord.PlayerText.text = _sessionData.GetPlayerInfo(player.PlayerId).Name;

        // A player missing from the live alliances has no live units, so all their icons use the
        // second sprite.
        var playerData = _liveAliances.SelectMany(x => x.Players).SingleOrDefault(p => p.Id == player.PlayerId);
        var liveUnits = playerData == null ? new Unit[0] : playerData.Units.Where(x => x.IsFunctional.Value).ToArray();

        foreach (var unit in player.Units)
        {
            // Clones the record's icon template into its panel and activates each clone.
            var icon = Instantiate(playerRecord.Icon, playerRecord.IconPanel);
            // Single throws when no binding, or more than one, matches the unit's id.
            var sprites = playerRecord.Sprites.Single(x => x.Id == unit.UnitId);
            // A unit is shown as live if any functional unit of that player has the same config
            // id; Sprite1 marks live and Sprite2 marks everything else.
            bool isLive = liveUnits.Any(x => x.ConfigId == unit.UnitId);
            icon.sprite = isLive ? sprites.Sprite1 : sprites.Sprite2;
            icon.gameObject.SetActive(true);
        }
    }
}
