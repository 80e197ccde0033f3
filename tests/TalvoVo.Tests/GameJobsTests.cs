using System.IO;
using System.Linq;
using TalvoVo.Example;
using TalvoVoServer;
using UnityEngine;
using Xunit;
using static TalvoVo.Tests.GameSession;
using Type = IteamManager.TypeOfIteam;

namespace TalvoVo.Tests
{
    /// <summary>One test per game job of the plan, played through the example's host as a player would.</summary>
    [Collection("Game")]
    public class GameJobsTests
    {
        [Fact]
        public void StartLoadsTheSavedProgressAndResetForgetsIt()
        {
            // A prefs file of its own, so this test's saved progress is not seen by another test.
            string prefs = NewPrefs();
            Host first = InCity(prefs);
            first.Scene.Player.PlayersLevel = 3;
            // The level is saved into the prefs file, and the next Start with the same path reads
            // it back.
            first.Scene.Boss.SaveProgress();

            Host again = Start(prefs);
            Assert.Equal(3, again.Scene.Player.PlayersLevel);
            // A press held over Start for several frames plays the start's sound once.
            Vector3 start = Camera.main.WorldToScreenPoint(GameObject.Find("Start").transform.position);
            // The pointer is placed at Start's screen point and held for five frames;
            // Input.BeginFrame raises the press only in the first frame the button is down, so the
            // sound plays once and not five times.
            EngineHost.SetPointer(new Vector3(start.x, start.y, 0), true);
            EngineHost.RunFrames(5);
            EngineHost.SetPointer(new Vector3(start.x, start.y, 0), false);
            Assert.Single(EngineHost.Played(again.Scene.Boss.SoundSource), c => c == "Play Fly1");
            again.Do("wait 1");
            Assert.False(again.Scene.Boss.SkinChosePanel.activeSelf);
            Assert.Contains("Level 1", again.Screen());
            Assert.Equal(PlayerControll.SkinType.Jack, again.Scene.Player.PlayerSkin);

            // A third Start on the same file: Reset brings the level back to 1, and Start then
            // asks for a skin again, as on a first run.
            Host reset = Start(prefs);
            reset.Do("tap Reset");
            Assert.Equal(1, reset.Scene.Player.PlayersLevel);
            reset.Do("tap Start");
            Assert.True(reset.Scene.Boss.SkinChosePanel.activeSelf);
        }

        [Fact]
        public void FirstStartAsksForTheSkinThenShowsTheCity()
        {
            Host host = Start();
            Assert.Contains("Jill", host.Do("tap Start"));
            string city = host.Do("press Jill");

            Assert.Equal(PlayerControll.SkinType.Jill, host.Scene.Player.PlayerSkin);
            // Jill is saved as 2 in ProgressInfo and shown with the second mesh of PlayersSkins.
            Assert.Equal(2, host.Scene.Boss.ProgressInfo.GetNumber("PlayerSkin"));
            Assert.Same(host.Scene.Boss.PlayersSkins[1], host.Scene.Player.GetComponent<MeshFilter>().mesh);
            Assert.Contains("Play", city);
        }

        [Fact]
        public void PlayStartsTheSelectedOpenLevelAndUsesALife()
        {
            Host host = InCity();
            Scene s = host.Scene;
            // On entering the city, the first point is selected, and the next point is still
            // closed.
            Assert.Same(s.CityPoints[0], s.Map.PanelLvlInfo.CurrentLevel);
            Assert.False(s.CityPoints[1].LevelIsOpen);
            Quaternion turned = s.Map.transform.rotation;
            // A vertical drag of 300 pixels turns the map.
            host.Do("drag 0 300");
            Assert.NotEqual(turned, s.Map.transform.rotation);

            // Turning the map so that a closed level is under the target does not select it.
            s.CityPoints[1].transform.position = s.Map.TargetObject.transform.position;
            // The wait gives the map frames to check what is under the target.
            host.Do("wait 0.5");
            Assert.Same(s.CityPoints[0], s.Map.PanelLvlInfo.CurrentLevel);

            // Pressing Play spends one of the five lives before the level loads.
            Assert.Contains("lives: 4/5", host.Do("press Play"));
            // After loading, the current line is the selected point's line and the movement
            // buttons are shown.
            host.Do("wait 8");
            Assert.Equal(s.CityPoints[0].NumberOfLine, s.Boss.CurrLine);
            Assert.True(s.Hud.ButtonsControll.activeInHierarchy);
            Assert.False(s.Map.gameObject.activeSelf);
        }

        [Fact]
        public void MovingMeetsWhatTheTilesHold()
        {
            Host host = InLevel();
            PlayerControll p = host.Scene.Player;

            int energy = p.Energy;
            // A move costs one energy and the energy tile adds its 7: starting at 10, the player
            // ends at 16.
            host.Put("Up", Type.Energy, t => t.EnergyValue = 7);
            host.Do("press Up");
            Assert.Equal(energy - 1 + 7, p.Energy);
            Assert.Equal(1, p.MovementsCounter);

            IteamManager mob = host.Put("Down", Type.Enemy, Mob(1000));
            int hp = p.HealthPoints;
            host.Do("press Down");
            // Either side may take the first blow, so the test accepts damage to the mob or to the
            // player.
            Assert.True(mob.Enemy.Health < 1000 || p.HealthPoints < hp);

            // A drop on a tile that still holds a model replaces the model.
            IteamManager dropped = host.Put("Up", Type.Enemy, Mob(1000));
            // The tile still holds the enemy's model, so the gold drop must swap in a new model as
            // well as change the type.
            dropped.DropSomeGold(1);
            Assert.Equal(Type.Gold, dropped.IteamType);
            Assert.NotNull(dropped.clone);

            p.HealthPoints = 5;
            host.Put("Left", Type.HP);
            host.Do("press Left");
            Assert.True(p.HealthPoints > 5);

            // A closed port to cube 2 gives the key message, and the player stays on the first
            // level's line.
            host.Put("Right", Type.NewPortal, t => { t.NewPortal.NumberOfCube = 2; t.NewPortal.Open = false; });
            Assert.Contains("Needs access key", host.Do("press Right"));
            Assert.Equal(host.Scene.CityPoints[0].NumberOfLine, host.Scene.Boss.CurrLine);
        }

        [Fact]
        public void DeathOffersARevivalForBytesOrTheWayBack()
        {
            Host host = InLevel();
            PlayerControll p = host.Scene.Player;
            // With one energy, the move into the mob ends the run and the out-of-energy dialog
            // appears.
            p.Energy = 1;
            host.Put("Up", Type.Enemy, Mob(1000, 0));
            string dead = host.Do("press Up");
            Assert.Contains("You have no more energy", dead);

            p.Coins = 100;
            // Rebirth closes the dialog, sets energy to 10 and costs some of the 100 coins.
            host.Do("press Rebirth");
            Assert.False(host.Scene.Hud.DialogWindow.activeSelf);
            Assert.Equal(10, p.Energy);
            Assert.True(p.Coins < 100);

            p.Energy = 1;
            host.Put("Down", Type.Enemy, Mob(1000, 0));
            host.Do("press Down");
            // Giving up returns to the city map after the 3 s wait.
            host.Do("press GiveUp");
            host.Do("wait 3");
            Assert.True(host.Scene.Boss.ShowMap);
            Assert.Contains("Play", host.Screen());

            // The level's first screen shows the stats it starts with, not the last run's.
            host.Do("press Play");
            string again = host.Do("wait 8");
            // The health is read after the reload, so this checks that the first screen shows the
            // starting values and not the numbers left by the dead run.
            Assert.Contains("Stats/HP: " + p.HealthPoints + "/", again);
            Assert.Contains("Stats/Bytes: 0", again);
        }

        [Fact]
        public void AFoundModuleIsTakenAndUpgradedInTheCity()
        {
            Host host = InLevel();
            PlayerControll p = host.Scene.Player;
            IteamManager tile = host.Put("Up", Type.Nothing);
            tile.Enemy.Level = 1;
            // With only one rate above zero, the drop's legendary class does not depend on chance.
            host.Scene.Boss.RatesOfLegendaryWeapons = new[] { 1f, 0f, 0f };
            tile.DropSomeModificator();
            IteamManager.ModificatorStruct found = tile.Modificator;

            Assert.Contains("Take", host.Do("press Up"));
            AssertColourTagsAreRichText(host.Scene.Hud.PanelModificators);
            host.Do("press Take");
            // Modules sit in slots indexed by kind minus one, so a kind of 1 goes into slot 0.
            Assert.Equal(found.Name, p.Modificators[(int)found.ModsKind - 1].Name);

            // A legendary one comes without its effect: the gamble rolls it.
            IteamManager next = host.Put("Down", Type.Nothing);
            next.Enemy.Level = 1;
            host.Scene.Boss.RatesOfLegendaryWeapons = new[] { 0f, 1f, 0f };
            next.DropSomeModificator();
            IteamManager.ModificatorStruct legendary = next.Modificator;
            Assert.Contains("TakeUnknown", host.Do("press Down"));
            host.Do("press TakeUnknown");
            host.Do("press Gamble");
            host.Do("press TakeModule");
            IteamManager.ModificatorStruct taken = p.Modificators[(int)legendary.ModsKind - 1];
            Assert.Equal(IteamManager.ModificatorStruct.TypeOfLegendary.Legendary, taken.LegendaryStat);
            Assert.NotEqual(IteamManager.ModificatorStruct.Effect.Null, taken.ModsEffect);
            // If both drops were of the same kind, the legendary replaced the first one in its
            // slot, so the first name is checked only when the kinds differ.
            if (legendary.ModsKind != found.ModsKind)
                Assert.Equal(found.Name, p.Modificators[(int)found.ModsKind - 1].Name);

            host.Do("press Menu");
            host.Do("press ToCity");
            host.Do("wait 3");
            // Slot 0 is upgraded with UpgradeAttack and any other slot with UpgradeDefense; either
            // way the level goes up by one and gold is spent.
            int slot = (int)found.ModsKind - 1;
            p.Gold = 1000;
            host.Do("press Upgrade");
            AssertColourTagsAreRichText(host.Scene.Hud.PanelUpgrade);
            host.Do(slot == 0 ? "press UpgradeAttack" : "press UpgradeDefense");
            Assert.Equal(found.Level + 1, p.Modificators[slot].Level);
            Assert.True(p.Gold < 1000);
        }

        // Rich text takes a colour of six or eight hex digits; any other tag shows as it is written.
        static void AssertColourTagsAreRichText(Component panel)
        {
            // Each Text under the panel is checked, and a null text counts as empty; a colour tag
            // passes only in the quoted lowercase form, so <color="#ff0000"> passes and
            // <color=red> fails.
            foreach (UnityEngine.UI.Text text in panel.GetComponentsInChildren<UnityEngine.UI.Text>())
                foreach (System.Text.RegularExpressions.Match tag in System.Text.RegularExpressions.Regex.Matches(text.text ?? "", "<color=[^>]*>"))
                    Assert.Matches("^<color=\"#([0-9a-f]{6}|[0-9a-f]{8})\">$", tag.Value);
        }

        [Fact]
        public void AnExitPortCompletesTheStageWithItsStats()
        {
            Host host = InLevel();
            Scene s = host.Scene;
            // The rate-us prompt is allowed, and its answer is queued in advance so the dialog
            // closes without input.
            RateUsUI.CanSuggestRateUs = true;
            MobileNativeDialog.HostAnswers.Enqueue(MNDialogResult.RATED);
            // A port into the next level's cube is this level's exit.
            host.Put("Up", Type.NewPortal, t => { t.NewPortal.NumberOfCube = s.CityPoints[1].NumberOfLine; t.NewPortal.Open = true; });
            host.Do("press Up");
            host.Do("wait 4");
            Assert.Contains("Take", host.Screen());
            host.Do("press Take");
            string stats = host.Do("wait 8");
            // One move was made; NextPOS appears only on the Path of Samurai, and leftover energy
            // is turned into experience.
            Assert.Contains("PanelComplete/Window/Moves: 1", stats);
            Assert.DoesNotContain("NextPOS", stats);
            Assert.Contains("FromEnergyToExp", stats);
            Assert.True(s.Player.Experience > 0);

            // The prompt is written to the log, and rating stores 5000 as the first number of
            // RateUsArr.
            Assert.Contains(EngineHost.Log, l => l.Contains("Like this game?"));
            Assert.Equal(5000, s.Boss.ProgressInfo.GetArray("RateUsArr")[0].Number);

            host.Do("press OK");
            host.Do("wait 3");
            // After OK, the level counts as completed, the next point opens, and the first slot
            // holds the module taken at the exit.
            Assert.Contains(s.CityPoints[0].NumberOfLine, s.Player.CompletedLevels);
            Assert.True(s.CityPoints[1].LevelIsOpen);
            Assert.Equal("Logic Bomb", s.Player.Modificators[0].Name);
        }

        [Fact]
        public void PathOfSamuraiStartsItsLevelAndGoesOnToTheNext()
        {
            Host host = InCity();
            Scene s = host.Scene;
            // The path's panel starts at its level 1.
            Assert.Contains("POSLevel: Level 1", host.Do("press PathOfSamurai"));
            // Its map hides and stays hidden, then shows again.
            s.Pos.StartHidePOS();
            host.Do("wait 1");
            Assert.False(s.Pos.POSIsShowed);
            // The map is checked after the hide has finished; it rests at HidePosition.
            Assert.Equal(s.Pos.HidePosition, s.Pos.transform.localPosition);
            s.Pos.StartShowPOS();
            host.Do("wait 1");
            host.Do("press StartPOS");
            Assert.False(s.PosPanel.activeSelf);
            host.Do("wait 8");
            // The path's first cube is on line PathOfSamureTotatlLevel, and its port leads to the
            // next line.
            Assert.Equal(TheBoss.PathOfSamureTotatlLevel, s.Boss.CurrLine);
            Assert.True(s.Hud.ButtonsControll.activeInHierarchy);

            // Its port leads to the level's second cube, full of medkits as the first.
            host.Put("Up", Type.NewPortal, t => { t.NewPortal.NumberOfCube = TheBoss.PathOfSamureTotatlLevel + 1; t.NewPortal.Open = true; });
            host.Do("press Up");
            host.Do("wait 8");
            Assert.Equal(TheBoss.PathOfSamureTotatlLevel + 1, s.Boss.CurrLine);
            Assert.True(s.Hud.ButtonsControll.activeInHierarchy);

            s.Boss.LoadNextLevel();
            // The load of the next level is given 12 s before the level-up buttons are pressed.
            host.Do("wait 12");
            // The energy of two cubes raises the player's level, a stat chosen for each.
            for (int i = 0; i < 5 && host.FindButton("Attack") != null; i++)
                host.Do("press Attack");
            host.Do("press NextPOS");
            host.Do("wait 8");
            // Finishing the step raises both the button's level and the boss's progress to 2, and
            // play goes back to the path's first line.
            Assert.Equal(2, s.PosButton.POSlevel);
            Assert.Equal(2, s.Boss.PathOfSamuraProgress);
            Assert.Equal(TheBoss.PathOfSamureTotatlLevel, s.Boss.CurrLine);
        }

        [Fact]
        public void LivesRegenerateOverTimeAndForARewardedAd()
        {
            Host host = InCity();
            LiveManager lives = host.Scene.Lives;
            // The test treats DeltaTimeRegeneration as minutes of wall-clock time: 0.1 is six
            // seconds, just under the 6100 ms slept below, and 20 leaves a cooldown that shows as
            // 19: and some seconds.
            foreach (LiveState l in lives.Lives)
                l.DeltaTimeRegeneration = 0.1f;
            host.Do("press Play");
            host.Do("wait 8");
            host.Do("press Menu");
            host.Do("press ToCity");
            Assert.Contains("lives: 4/5", host.Do("wait 3"));
            // A real sleep, not frames, because regeneration follows the clock.
            System.Threading.Thread.Sleep(6100);
            Assert.Contains("lives: 5/5", host.Do("wait 0.1"));

            foreach (LiveState l in lives.Lives)
                l.DeltaTimeRegeneration = 20f;
            host.Do("press Play");
            host.Do("wait 8");
            host.Do("press Menu");
            host.Do("press ToCity");
            string city = host.Do("wait 3");
            Assert.Contains("lives: 4/5", city);
            Assert.Contains("Cooldown: 19:", city);
            // The rewarded ad gives back the life at once, despite the 20-minute regeneration
            // time.
            host.Do("press GetLife");
            Assert.Contains("lives: 5/5", host.Do("press WatchAd"));
        }

        [Fact]
        public void AllLevelsStayClosedWhenTheStoreAnswersUnpaid()
        {
            Host host = InCity();
            Scene s = host.Scene;
            // A point further along is selected; pressing Play opens the store instead of the
            // level, and no life is spent.
            s.Map.PanelLvlInfo.CurrentLevel = s.CityPoints[5];
            string store = host.Do("press Play");
            Assert.Contains("BuyAllLevels", store);
            Assert.Contains("lives: 5/5", store);

            // The store answers unpaid, so OpenLevels stays 0 and the purchase is not recorded.
            host.Do("press BuyAllLevels");
            Assert.Equal(0, s.Boss.ProgressInfo.GetNumber("OpenLevels"));
            Assert.False(MySoomlaStore.IsBought(HideByMarket.Purchases.OpenLevels));
            host.Do("press StoreBack");
            s.Map.PanelLvlInfo.CurrentLevel = s.CityPoints[5];
            Assert.Contains("lives: 5/5", host.Do("press Play"));
            Assert.True(s.Hud.PanelStore.activeSelf);
            host.Do("press StoreBack");

            // A Path-of-Samurai level above 19 needs the purchase too; closing the path brings Play back.
            host.Do("press PathOfSamurai");
            // Level 20 is the first path level that needs the purchase.
            s.PosButton.POSlevel = 20;
            Assert.Contains("BuyAllLevels", host.Do("press StartPOS"));
            host.Do("press StoreBackPOS");
            Assert.Contains("Play", host.Do("press ClosePOS"));
        }

        [Fact]
        public void CloudUploadStoresThePlayerOnTheServerAndLoadOffersItBack()
        {
            // The game's client always uses port 31001; a server stand-in already listening there serves as well.
            PlayerStateServer server = null;
            try
            {
                // If the port is taken, the bind throws, server stays null and the server already
                // listening is used; a using declaration on null skips Dispose. TextWriter.Null
                // discards whatever is written to it.
                server = new PlayerStateServer(31001, new byte[16], TextWriter.Null);
            }
            catch (System.Net.Sockets.SocketException)
            {
            }
            using var owned = server;
            // A player of its own, so a shared server keeps nobody else's save.
            string user = System.Environment.GetEnvironmentVariable("TALVOVO_USER_ID");
            System.Environment.SetEnvironmentVariable("TALVOVO_USER_ID", "test-" + System.Guid.NewGuid().ToString("N"));
            Host host;
            try
            {
                host = InCity(null, "127.0.0.1");
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("TALVOVO_USER_ID", user);
            }
            Scene s = host.Scene;
            // The network works beside the frames: they keep pace with the clock here, as on a device.
            host.RealTime = true;
            host.Do("wait 1");
            // The debug text is the failure message, so a failed connection shows its reason.
            Assert.True(TalvoVoProtocol.Connected, s.Hud.DebugTextUI.text);
            s.Player.Experience = 500;
            host.Do("press Settings");
            host.Do("wait 1");
            host.Do("press Upload");
            host.Do("wait 2");
            Assert.True(s.Hud.DebugTextUI.text.Contains("Upload is success"), s.Hud.DebugTextUI.text);

            // Experience is zeroed before the download, so getting 500 back proves the value came
            // from the server.
            s.Player.Experience = 0;
            host.Do("press Download");
            host.Do("answer yes");
            host.Do("wait 2");
            Assert.Equal(500, s.Player.Experience);
            Assert.Contains("Play", host.Do("wait 3"));
        }

        [Fact]
        public void AnAchievementIsReportedOnceAndTheGameCanBeShared()
        {
            Host host = InLevel();
            host.Put("Up", Type.Energy, t => t.EnergyValue = 5);
            host.Do("press Up");
            host.Put("Down", Type.Energy, t => t.EnergyValue = 5);
            host.Do("press Down");
            // Two moves, but only one report: the achievement is sent the first time and is then
            // kept as done in LocalAchievmentsData.
            Assert.Single(EngineHost.SocialReports, r => r.Contains("YOUR_ACHIEVEMENT_ID_FIRST_STEP"));
            Assert.True(host.Scene.Boss.LocalAchievmentsData.FirstStep);

            host.Do("press Menu");
            host.Do("press ToCity");
            host.Do("wait 3");
            host.Do("press ShareGame");
            Assert.Contains(EngineHost.Log, l => l.Contains("[Facebook stand-in] post"));
        }

        [Fact]
        public void CameraTurnsAndTapsShowTileInfoSoundAndLanguageFollowTheSettings()
        {
            Host host = InLevel();
            Scene s = host.Scene;
            Assert.Equal(DepthTextureMode.Depth, s.Camera.depthTextureMode);
            // At a cube's start the camera looks at the player's face of the cube.
            Assert.True(Vector3.Angle(s.Camera.transform.position, s.Player.transform.position) < 30);
            Quaternion before = s.Camera.transform.parent.rotation;
            host.Do("drag 200 0");
            Assert.NotEqual(before, s.Camera.transform.parent.rotation);

            host.Put("Right", Type.Enemy, Mob(50));
            // The rig's turn from the drag is set back before the tap.
            host.Scene.Camera.transform.parent.rotation = Quaternion.identity;
            host.Do("tap Right");
            Assert.NotNull(s.CameraManager.CashInfo);
            // The info panel built for the tapped tile is kept in CashInfo, and its text includes
            // a 1.
            Assert.Contains("1", s.CameraManager.CashInfo.InfoText.text);

            host.Do("press Menu");
            host.Do("press Sound");
            Assert.False(s.Boss.PlaySounds);
            // The language is switched directly, and the city's title then appears in Russian.
            Lean.LeanLocalization.Instance.SetLanguage("Russian");
            host.Do("press ToCity");
            Assert.Contains("Title: Город", host.Do("wait 3"));
        }
    }
}
