using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalvoVo.Example;
using UnityEngine;
using Xunit;

namespace TalvoVo.Tests
{
    /// <summary>The game runs in one engine (static state): its tests run one at a time.</summary>
    [CollectionDefinition("Game", DisableParallelization = true)]
    public class GameCollection
    {
    }

    /// <summary>Starts the game through the example's host, as the program does, and plays it by typed lines.</summary>
    public static class GameSession
    {
        public static string NewPrefs()
        {
            return Path.Combine(Path.GetTempPath(), "talvovo-test-" + Guid.NewGuid().ToString("N") + ".json");
        }

        /// <summary>A loopback address no server stand-in listens on (they bind 127.0.0.1): the game's cloud sync
        /// finds no server, whatever else runs on this machine.</summary>
        public const string NoServer = "127.0.0.2";

        public static Host Start(string prefs = null, string serverHost = NoServer)
        {
            var settings = new Settings
            {
                ServerHost = serverHost,
                PingAddress = "127.0.0.1",
                SaveFile = prefs ?? NewPrefs(),
                Language = SystemLanguage.English
            };
            Host host = Host.Start(settings);
            // The cloud sync pings and connects in real time, while these frames run as fast as they can: its first
            // load ends before the test plays, so that no later upload of the game finds it still in flight.
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while ((!host.Scene.Hud.DebugTextUI.text.Contains("Try to load data") || TalvoVoProtocol.Client.IsLocked)
                && clock.ElapsedMilliseconds < 5000)
            {
                System.Threading.Thread.Sleep(5);
                EngineHost.RunFrames(1);
            }
            return host;
        }

        /// <summary>Runs a typed line and fails on any script error it caused.</summary>
        public static string Do(this Host host, string line)
        {
            int before = EngineHost.Errors.Count;
            string screen = host.Execute(line);
            Assert.True(EngineHost.Errors.Count == before,
                line + ": " + string.Join("\n", EngineHost.Errors.Skip(before).Select(e => e.ToString())));
            return screen;
        }

        /// <summary>A fresh game from the main menu to the city with the skin chosen.</summary>
        public static Host InCity(string prefs = null, string serverHost = NoServer)
        {
            Host host = Start(prefs, serverHost);
            host.Do("tap Start");
            if (host.Scene.Boss.SkinChosePanel.gameObject.activeSelf)
                host.Do("press Jack");
            host.Do("wait 1");
            return host;
        }

        /// <summary>A fresh game inside the first level, the cube built and the controls on.</summary>
        public static Host InLevel(string prefs = null)
        {
            Host host = InCity(prefs);
            host.Do("press Play");
            host.Do("wait 8");
            Assert.True(host.Scene.Hud.ButtonsControll.activeInHierarchy, host.Screen());
            return host;
        }

        /// <summary>Puts an item on the tile next to the player in that direction, as a cube's face would hold it.</summary>
        public static IteamManager Put(this Host host, string direction, IteamManager.TypeOfIteam type, Action<IteamManager> set = null)
        {
            IteamManager tile = host.Around()[direction];
            tile.DeleteIteam();
            tile.IteamType = type;
            set?.Invoke(tile);
            tile.SetIteamByIteamType(false);
            return tile;
        }

        /// <summary>A level-1 program with the given health.</summary>
        public static Action<IteamManager> Mob(int health, int atack = 7)
        {
            return t =>
            {
                t.Enemy.Level = 1;
                t.Enemy.Atack = atack;
                t.Enemy.Def = 7;
                t.Enemy.Health = health;
                t.Enemy.Experience = 6;
            };
        }

        /// <summary>The tiles around the player, by direction.</summary>
        public static Dictionary<string, IteamManager> Around(this Host host)
        {
            return host.Scene.Player.Scan.ScanNearestItems();
        }
    }
}
