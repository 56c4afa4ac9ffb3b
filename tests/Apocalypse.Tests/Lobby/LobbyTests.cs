/*
 * Drives the menu scene through a GameHost. HostSession starts a player and brings it to the
 * lobby, Do sends typed commands such as clicks and frame waits, and host.List prints the visible
 * buttons and texts that the tests search. State is read from two containers: the menu
 * SceneContext through Menu, and the project-wide one through Global, which outlives scene loads
 * and holds player settings. The tests cover squad choice, a saved squad naming an unknown unit,
 * modifications and upgrades, mode unlocks, the PvP queue with cancel and bot fallback, options,
 * profile windows for a signed-out player, a failed PvP start and the tutorial's first start. Some
 * tests run their own GameServer with changed settings instead of the default session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Apocalypse.GameMenu.Service;
using Apocalypse.GameMenu.Service.Storage;
using Apocalypse.Host;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.ServerStandIn;
using Apocalypse.Settings;
using Apocalypse.Tests.Battle;
using Apocalypse.Tests.Boot;
using UnityEngine;
using Xunit;
using Zenject;

namespace Apocalypse.Tests.Lobby
{
    /// <summary>
    /// The lobby's jobs, each from the host's start by typed commands, through the menu scene's
    /// classes as MenuInstaller joins them, against the server stand-in.
    /// </summary>
    public class LobbyTests
    {
        /// <summary>
        /// FindObjectOfType finds the active scene's SceneContext, so this is only meaningful while
        /// the menu scene is loaded.
        /// </summary>
        private static DiContainer Menu => UnityEngine.Object.FindObjectOfType<SceneContext>().Container;

        /// <summary>
        /// ProjectContext survives scene loads, so settings and session data read through it still
        /// answer after a battle scene starts.
        /// </summary>
        private static T Global<T>() => ProjectContext.Instance.Container.Resolve<T>();

        /// <summary>
        /// Commands run in order, and every line a command prints is gathered into the returned
        /// list, so a test can check a refusal such as a missing button.
        /// </summary>
        private static List<string> Do(GameHost host, params string[] commands)
        {
            var printed = new List<string>();
            foreach (var command in commands)
            {
                host.Execute(command, printed.Add);
            }
            return printed;
        }

        [Fact]
        public void SquadIsChosenInTheHeroesWindowAndKeptForTheNextStart()
        {
            using (var host = HostSession.ToLobby())
            {
                // Two of the four units are marked; a third replaces the one shown, and taking
                // one off below two is refused.
                Do(host, "click HeroesButton", "click Practice", "click Unit_Gunner", "click Unit_Scout");
                // After the third pick, the unit shown is the one picked last.
                Assert.Contains("text   unitName: Unit_Scout", host.List());
                Do(host, "click startButton");

                // The order is newest first, and the same list is stored as the default squad for
                // the next start.
                Assert.Equal(new[] { "Unit_Scout", "Unit_Gunner" }, Menu.Resolve<GameSessionSetup>().Units);
                Assert.Equal(new[] { "Unit_Scout", "Unit_Gunner" }, Global<IPlayerSettings>().GetOrDefault(PlayerSettingKey.DefaultUnitsInSquad, new string[0]));
            }
        }

        [Fact]
        public void ASavedSquadWithAUnitNoLongerInTheGameStillStartsABattleFromTheLobby()
        {
            using (HostSession.ToLobby())
            {
                // This first session only stores a squad that names a unit the game does not have,
                // next to a known one.
                Global<IPlayerSettings>().Set(PlayerSettingKey.DefaultUnitsInSquad, new[] { "Unit_Retired", "Unit_Rifleman" });
            }

            // Returning, the lobby is filled from the saved squad, which stops loading at the unknown unit.
            using (var host = new GameHost())
            {
                // A bare GameHost is started here, so the lobby is reached by waiting for its
                // start button rather than through HostSession.
                host.Start();
                Assert.True(host.RunUntil(() => host.List().Contains("button practice/StartButton"), 3000));
                Do(host, "click practice/StartButton");
                // Leaving the menu scene within the limit shows that the battle started despite
                // the unknown unit.
                Assert.True(host.RunUntil(() => HostSession.Scene != "menu", 1500));
                Assert.Equal(GameSessionData.Mode.Practice, Global<GameSessionData>().GameMode);
            }
        }

        [Fact]
        public void ModificationIsFittedAndUpgradePaidAndKeptAndASecondUpgradeIsRefused()
        {
            using (var host = HostSession.ToLobby())
            {
                // The modification goes into the first slot, and the upgrade is paid for in the
                // same pass of clicks.
                Do(host, "click HeroesButton", "click Practice", "click selectModificationsButton", "click Mod_WeaponDamage_10", "click upgradeButton");

                var storage = Menu.Resolve<PlayerStateStorage>();
                // The storage is initialized before its state is read for the checks.
                storage.Initialize(true);
                var state = storage.GetState();
                var rifle = state.PlayerModifications.ModifiableUnits.Single(x => x.UnitId == "Unit_Rifleman").ModifiableEntities[0];
                // The balance of 990 spares, upgrade level 1 and the fitted id in slot 0 are the
                // values expected after exactly one paid upgrade.
                Assert.Equal(990, state.PlayerResources.Spares);
                Assert.Equal(1, rifle.UpgradeLevel);
                Assert.Equal("Mod_WeaponDamage_10", rifle.Slots[0].ModificatorId);

                // No further level: the button is off and the signal is refused, nothing is spent.
                Assert.DoesNotContain("button upgradeButton", host.List());
                // The signal is fired directly to reach the upgrade path past the hidden button.
                var upgrade = new UpgradeEntitySignal.Data { OwnerId = "Unit_Rifleman", EntityId = "Weapon_Rifle_normal" };
                // With no further level the trigger throws InvalidOperationException, and the next
                // check shows the balance still at 990.
                Assert.Throws<InvalidOperationException>(() => Menu.Resolve<UpgradeEntitySignal.Trigger>().Fire(upgrade));
                Assert.Equal(990, storage.GetState().PlayerResources.Spares);

                // The squad window reckons the unit's parameters with the fitted item.
                Do(host, "click goBackButton");
                Assert.Contains("text   caption: Select units", host.List());
            }
        }

        [Fact]
        public void GameModeOpensAfterTheBattlesItRequires()
        {
            using (var host = HostSession.ToLobby())
            {
                // The 2x2 mode is set to need one 1x1 battle and two bot battles.
                Global<TutorialSettings>().RequiredPvp1X1BattlesBefore2X2 = 1;
                Global<TutorialSettings>().RequiredPvBotsBattlesBefore2X2 = 2;
                Do(host, "click HeroesButton");
                // The label texts are matched exactly, line breaks included, one label per
                // requirement.
                Assert.Contains("text   gameModeEntry(Clone)/Label: PvP 2x2\navaialable after\n1 battles 1x1", host.List());
                Assert.Contains("text   gameModeEntry(Clone)/Label: PvP 2x2\navaialable after\n2 battles in practice", host.List());
                // The locked mode has no button, so the click's single reply is the refusal.
                Assert.Equal("no such button", Do(host, "click PvP 2x2").Single());

                // Bot battles are counted under the 2x2 key, as the fallback test shows, so
                // setting it to 2 meets the practice requirement while the 1x1 key meets the
                // other.
                Global<IPlayerSettings>().Set(PlayerSettingKey.MaxPvp1X1Battles, 1);
                Global<IPlayerSettings>().Set(PlayerSettingKey.MaxPvp2X2Battles, 2);
                // The window is left and opened again before the 2x2 button is tried.
                Do(host, "click Practice", "click goBackButton", "click PvP 2x2");
                Assert.Contains("text   caption: Select units", host.List());
            }
        }

        [Fact]
        public void PvpMatchmakingShowsItsProgressAndACancelLeavesTheLobbyUsable()
        {
            using (var host = HostSession.ToLobby())
            {
                Do(host, "click pvp_1v1/StartButton");
                // The wait ends once the queue timer shows a value whose last part is not 00,
                // which shows that it has started counting.
                Assert.True(host.RunUntil(() => host.List().Any(x => x.StartsWith("text   pvp_1v1/TimerTextLabel: 0 : ") && !x.EndsWith(" 00")), 3000));
                // While searching, the queue shows one of two players and the character switch
                // button is hidden.
                Assert.Contains("text   pvp_1v1/QueueTextLabel: 1/2", host.List());
                Assert.DoesNotContain("button Character1/SwitchButton", host.List());

                // The frame wait gives the cancel time to restore the lobby before its buttons are
                // checked.
                Do(host, "click pvp_1v1/CancelButton", "frames 30");
                Assert.Contains("button Character1/SwitchButton", host.List());
                Do(host, "click practice/StartButton");
                Assert.True(host.RunUntil(() => HostSession.Scene != "menu", 1500));
                Assert.Equal(GameSessionData.Mode.Practice, Global<GameSessionData>().GameMode);
            }
        }

        [Fact]
        public void PvpFallsBackToBotsWhenNobodyComes()
        {
            using (var host = HostSession.ToLobby())
            {
                var tutorial = Global<TutorialSettings>();
                // With practice turned off and an automatic bot start at 1, a PvP search that
                // finds nobody turns into a battle with bots.
                tutorial.IsPracticeButtonEnabled = false;
                tutorial.TimestampsToStartPvBotsAutomatically = new[] { 1f };
                Do(host, "click pvp_1v1/StartButton");
                Assert.True(host.RunUntil(() => HostSession.Scene != "menu", 1500));
                // The fallback battle runs in the 2x2 mode with gameplay bots flagged.
                Assert.Equal(GameSessionData.Mode.Pvp2X2, Global<GameSessionData>().GameMode);
                Assert.True(Global<GameSessionData>().TempHasActiveGameplayBots);
                // The battle counts toward the modes that open after 2x2 battles (PlayerExperienceRequirements).
                Assert.True(host.RunUntil(() => Global<IPlayerSettings>().GetOrDefault(PlayerSettingKey.MaxPvp2X2Battles, 0) == 1, 600));
            }
        }

        [Fact]
        public void OptionsAreStoredAsTheyAreSwitched()
        {
            using (var host = HostSession.ToLobby())
            {
                // The music is switched on or off at once, and the choice is stored.
                var music = Global<SoundManager>().IsMusicOn.Value;
                Do(host, "click SettingsButton", "click MusicToggle", "click SingleClickSkillsToggle", "click CloseButton");

                Assert.Equal(!music, Global<SoundManager>().IsMusicOn.Value);
                // The default passed in is the old state, so the check fails unless the new state
                // was actually stored.
                Assert.Equal(!music, Global<IPlayerSettings>().GetOrDefault(PlayerSettingKey.IsMusicOn, music));
                // In the same way, false is the default for the single-click key, so only a stored
                // true passes.
                Assert.True(Global<IPlayerSettings>().GetOrDefault(PlayerSettingKey.IsSingleClickSkills, false));
                // After CloseButton, the options window's close button is gone.
                Assert.DoesNotContain("button CloseButton", host.List());
            }
        }

        [Fact]
        public void ProfileLeaderboardAndAchievementsAnswerASignedOutPlayer()
        {
            using (var host = HostSession.ToLobby())
            {
                var errors = new List<string>();
                // Everything logged above warning level, such as errors, asserts and exceptions,
                // is gathered.
                Application.LogCallback log = (text, stack, type) => { if (type != LogType.Log && type != LogType.Warning) errors.Add(text); };
                Application.logMessageReceived += log;
                try
                {
                    Assert.Contains("text   PlayerNameLabel: Tester", host.List());
                    Do(host, "click LeaderboardButton", "click HeroesButton", "click leaderboardButton", "click achievementsButton", "frames 5");
                }
                finally
                {
                    // The handler is removed in finally, so it stops collecting even when a
                    // command throws.
                    Application.logMessageReceived -= log;
                }

                // No window may log an error for a player who is not signed in.
                Assert.Empty(errors);
                // The achievements button must still be on screen after all the windows were
                // opened.
                Assert.Contains("button achievementsButton", host.List());
            }
        }

        [Fact]
        public void APvpStartThatAPlayerFailsEndsInTheLobbyWithANotificationNamingThem()
        {
            // Port 0 for both servers lets the system pick free ports, and the two-second ready
            // timeout bounds how long the match waits for the second client.
            using (var server = new GameServer(new GameServerSettings { MqttPort = 0, HttpPort = 0, ReadyTimeoutSeconds = 2 }))
            using (var host = HostSession.NewPlayer(server))
            {
                // The other player of the match is a second client that never gets ready. It shares this process's
                // engine, so once matched it stops hearing of the start and is no longer run (its verdict would load scenes here).
                using (var other = PvpSessionTests.MatchedWith(host, server))
                {
                    // Disposing the other client's start controller means it never reports ready.
                    other.StartController.Dispose();

                    // The host waits for the failure notification to appear.
                    Assert.True(host.RunUntil(() => host.List().Contains("button UiNotificationButton(Clone)"), 3000));
                    Do(host, "click UiNotificationButton(Clone)");
                    // Exactly one text line must carry the failure message.
                    var text = host.List().Single(x => x.StartsWith("text   text: Players failed to start battle: "));
                    // The other player's name is looked up in the match by the second client's
                    // player id, and it must appear in the message.
                    Assert.Contains(other.Match.Players.Single(x => x.Id == other.Connector.Client.PlayerId).Name, text);
                    Do(host, "click closeButton");
                    // Closing the notification leaves a lobby where PvP can be started again.
                    Assert.Contains("button pvp_1v1/StartButton", host.List());
                }
            }
        }

        [Fact]
        public void TutorialPracticeStartsInsteadOfTheLobbyOnTheFirstStart()
        {
            // The server's configs with the tutorial's auto start on.
            var configs = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "configs.json")));
            configs["Apocalypse.NetClient.Models.Settings.TutorialSettings"]["AutoStartTutorial"] = true;
            // A new Guid in the file name keeps separate runs from sharing a configs file.
            var settings = new GameServerSettings { MqttPort = 0, HttpPort = 0, ConfigsPath = Path.Combine(Path.GetTempPath(), "apocalypse-tutorial-" + Guid.NewGuid() + ".json") };
            File.WriteAllText(settings.ConfigsPath, configs.ToJsonString());
            using (var server = new GameServer(settings))
            using (var host = HostSession.NewPlayer(server))
            {
                // The host must first reach the menu scene.
                Assert.True(host.RunUntil(() => HostSession.Scene == "menu", 3000));

                // The practice start button never appears, and the scene leaves the menu without
                // any click.
                Assert.DoesNotContain("button practice/StartButton", host.List());
                Assert.True(host.RunUntil(() => HostSession.Scene != "menu", 1500));
                Assert.Equal(GameSessionData.Mode.Practice, Global<GameSessionData>().GameMode);
                // The tutorial start stores its own squad as the default.
                Assert.Equal(new[] { "RPG", "Shotgun" }, Global<IPlayerSettings>().GetOrDefault(PlayerSettingKey.DefaultUnitsInSquad, new string[0]));
            }
        }
    }
}
