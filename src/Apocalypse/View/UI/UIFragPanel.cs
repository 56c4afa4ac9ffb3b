/*
 * Shows a short kill feed: each kill signal writes a new line into the first frag element and
 * pushes the older lines down one slot. Construct adds three copies of the element beside it,
 * collects all elements found under the panel and hides them. Kills of drones, kills in debug core
 * mode and deaths of humans with lives left are not shown. Names come from the session's player
 * data, and colors tell the local player, friendly humans and everyone else apart. The kill
 * handler is removed in OnDestroy.
 */
using System;
using Apocalypse.Model.Entity;
using Apocalypse.Services;
using Apocalypse.Services.Entity;
using Apocalypse.View.Entity;
using Apocalypse.View.Profiler;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Apocalypse.Signals;
using System.Linq;

namespace Apocalypse.View.UI
{
    public class UIFragPanel : ProfiledMonoBehaviour
    {
        public UIFragElement UIFragElement1;

        PlayerUnitManager _playerUnitManager;
        KillUnitSignal _killUnitSignal;
        UIFragElement[] _views;
        private GameSessionData _sessionData;
        private UnitAlianceManager _unitAlianceManager;

        [Inject]
        void Construct(UnitAlianceManager unitAlianceManager, PlayerUnitManager playerUnitManager, GameSessionData sessionData, KillUnitSignal killUnitSignal)
        {
            _unitAlianceManager = unitAlianceManager;
            _sessionData = sessionData;
            _playerUnitManager = playerUnitManager;
            _killUnitSignal = killUnitSignal;

            _killUnitSignal.Event += OnKillUnitSignal;

            //for instantiate views from one - middle - prefab
            Instantiate(UIFragElement1, UIFragElement1.transform.parent);
            Instantiate(UIFragElement1, UIFragElement1.transform.parent);
            Instantiate(UIFragElement1, UIFragElement1.transform.parent);

            // The order of this array sets the order of the feed, since ShiftDownViews copies each
            // entry to the next index.
            _views = GetComponentsInChildren<UIFragElement>();
            foreach (var view in _views)
                view.Hide();
        }

        protected override void OnDestroy()
        {
            _killUnitSignal.Event -= OnKillUnitSignal;
            base.OnDestroy();
        }

        public void SwitchPlacementTo(bool isToPlaceLeft)
        {
        }

        void OnKillUnitSignal(KillUnitSignal.Data data)
        {
            var victim = data.DeadUnit;
            var attacker = data.Attacker;

            if (DebugData.IsDebugCoreMode)
                return;

            // Any victim whose instance id contains "drone", in any case, is left out of the feed.
            if (victim.InstanceId.ToLower().Contains("drone"))
                return;

            var humanVictim = data.DeadUnit as HumanUnit;
            // A human who still has lives left is not counted as a kill.
            if (humanVictim != null && humanVictim.LifeCount.Value > 0)
                return;

            // Shifts the feed before the new text is written, so the previous newest line is kept
            // one slot down.
            var newFragView = GetNewFragView();

            var victimName = GetPvpPlayerName(victim);

            var attackerUnit = attacker as Unit;
            if (attackerUnit != null)
            {
                var attackerName = GetPvpPlayerName(attackerUnit);
                newFragView.Output(new UIFragElement.FragTextInfo {
                    AttackerText = attackerName, AttackerAliance = GetColorAliance(attacker),
                    VictimText = victimName, VictimAliance = GetColorAliance(victim)
                });
            }
            else
            {
                // When the attacker is not a Unit, both sides show the victim's name and no
                // alliance colors are set.
                newFragView.Output(new UIFragElement.FragTextInfo {
                    AttackerText = victimName,
                    VictimText = victimName
                });
            }
        }

        FragColor GetColorAliance(GameEntity unit)
        {
            // The local player's own units are checked first, so they get the Self color whatever
            // their alliance.
            if (_playerUnitManager.IsPlayerEntity(unit))
                return FragColor.Self;

            return _unitAlianceManager.GetAliance(unit) == Aliance.SimpleFriendlyHuman ? FragColor.Friendly : FragColor.Enemy;
        }

        UIFragElement GetNewFragView()
        {
            ShiftDownViews();

            UIFragElement1.Show(true);
            return UIFragElement1;
        }

        /// <summary>
        /// Working from the last index down means each slot is read before it is overwritten; with
        /// four views it copies 2 to 3, then 1 to 2, then 0 to 1, and the text in the last slot is
        /// dropped. Slots whose source has no info are left unchanged.
        /// </summary>
        void ShiftDownViews() //Update all info, move obj on index to index+1
        {
            for (var index = _views.Length - 1; index >= 1; --index)
            {
                var toIn = _views[index];
                var toOut = _views[index - 1];

                var getInfo = toOut.GetFragTextInfo();
                if (getInfo != null)
                {
                    toIn.Output(getInfo);
                    toIn.Show(false);
                }
            }
        }

        string GetPvpPlayerName(Unit unit)
        {
            // Maps the unit to its PvP player and looks that player's name up in the session data.
            var playerId = _playerUnitManager.GetPvpPlayer(unit);
            return _sessionData.GetPlayerInfo(playerId).Name;
        }
    }
}
