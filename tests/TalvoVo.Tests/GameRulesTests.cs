/*
 * Plays the game through GameSession's helpers and checks its rules: combat, walls and abilities,
 * transistor placement, levelling, lives, the fresh save, the level purchase and the tutorial
 * cube. Each test starts a fresh game, either in the city or inside the first level. It then sets
 * player stats, level rows or items on the tiles next to the player and drives the game with typed
 * lines such as "press Up" or "wait 8". Do returns the screen text and fails on any script error.
 * The tests share the engine's static state, so the "Game" collection runs them one at a time.
 */
using System;
using System.IO;
using System.Linq;
using Soomla.Store;
using TalvoVo.Example;
using UnityEngine;
using Xunit;
using static TalvoVo.Tests.GameSession;
using Type = IteamManager.TypeOfIteam;

namespace TalvoVo.Tests
{
    /// <summary>The rules the game's jobs rest on: combat, experience and levels, lives, the save, the purchase.</summary>
    [Collection("Game")]
    public class GameRulesTests
    {
        // A program below the player's level: the player never misses it.
        static Action<IteamManager> Weak(int health, int atack)
        {
            return t =>
            {
                Mob(health, atack)(t);
                // Set after Mob runs, so Mob's level of 1 is overwritten with 0.
                t.Enemy.Level = 0;
            };
        }

        [Fact]
        public void CombatHurtsBothSidesCritsDoubleDodgesAvoidAndHitsInARowCombo()
        {
            Host host = InLevel();
            PlayerControll p = host.Scene.Player;
            // With no crit and no dodge, the first exchange is a plain hit that serves as the
            // baseline for the crit comparison.
            p.Crit = 0;
            p.Dodge = 0;

            IteamManager mob = host.Put("Up", Type.Enemy, Weak(1000, 40));
            host.Do("press Up");
            // The mob starts at 1000 health, so the health it lost is the damage of one plain hit.
            int plainHit = 1000 - mob.Enemy.Health;
            Assert.True(plainHit > 0);
            // The mob hits back with 40 attack, so the player ends below 30, the health restored
            // before the second exchange.
            Assert.True(p.HealthPoints < 30);
            // One attack leaves the combo at 0; the next attack in a row raises it to 1.
            Assert.Equal(0, p.Combo);

            // Chances of 1 force both a crit and a dodge on the next exchange.
            p.Crit = 1;
            p.Dodge = 1;
            p.HealthPoints = 30;
            mob = host.Put("Down", Type.Enemy, Weak(1000, 40));
            string screen = host.Do("press Down");
            Assert.Contains("CRIT!", screen);
            Assert.Contains("MISS!", screen);
            Assert.Equal(30, p.HealthPoints);
            Assert.Equal(1, p.Combo);
            // Both mobs start with the same 1000 health and stats, so a larger loss shows the crit
            // hit harder.
            Assert.True(1000 - mob.Enemy.Health > plainHit);
        }

        [Fact]
        public void AClosedWallForbidsItsWayUntilTheNoWallsAbilityBreaksTheWalls()
        {
            Host host = InCity();
            Scene s = host.Scene;
            // Level 3's cubes have walls.
            s.Boss.AccessKeys.Add(3);
            // The points are rebuilt so the new access key for level 3 takes effect; CityPoints[2]
            // is that level's point.
            s.Map.RegenereateAllPoints();
            s.Map.PanelLvlInfo.CurrentLevel = s.CityPoints[2];
            host.Do("press Play");
            // The wait lets the cube finish building before the ways are read.
            host.Do("wait 8");
            PlayerControll p = s.Player;
            // PosiblePath holds the names of the closed ways; the loop below relies on this.
            string blocked = p.PosiblePath();
            Assert.NotEqual(string.Empty, blocked);
            // Each control button is interactable exactly when its name is absent from the closed
            // ways.
            foreach (UnityEngine.UI.Button b in s.Hud.ButtonsControll.GetComponentsInChildren<UnityEngine.UI.Button>())
                Assert.Equal(!blocked.Contains(b.name), b.interactable);

            p.Abilities[0].TypeOfAbilities = IteamManager.TypeOfAbilitiesEnum.NoWalls;
            s.Hud.Abilities[0].gameObject.SetActive(true);
            host.Do("press Ability1");
            Assert.Equal(string.Empty, p.PosiblePath());
            // Using the ability hides its HUD slot.
            Assert.False(s.Hud.Abilities[0].gameObject.activeSelf);
        }

        [Fact]
        public void TheMaxHealthAbilityCountsTheModulesHealthWhenItBeginsAndEnds()
        {
            Host host = InLevel();
            PlayerControll p = host.Scene.Player;
            // The module adds 10 health that MaxHP does not include, so the full health is MaxHP +
            // 10.
            p.Modificators[0].HealthInc = 10;
            int max = p.MaxHP + 10;
            p.HealthPoints = max;
            p.Abilities[0].TypeOfAbilities = IteamManager.TypeOfAbilitiesEnum.IncreaseHP;
            host.Scene.Hud.Abilities[0].gameObject.SetActive(true);
            host.Do("press Ability1");
            // The ability adds half of MaxHP, rounded; if MaxHP reads 30, max is 40 and raised is
            // 55.
            int raised = max + Mathf.RoundToInt(p.MaxHP * 0.5f);
            Assert.Equal(raised, p.HealthPoints);

            // It lasts three moves; then the health keeps its share of the maximum.
            int health = p.HealthPoints = raised * 4 / 5;
            foreach (string way in new[] { "Up", "Down", "Up" })
            {
                // Energy tiles give three harmless moves, which use up the ability's duration.
                host.Put(way, Type.Energy, t => t.EnergyValue = 1);
                host.Do("press " + way);
            }
            // The share is kept: 40 * 44 / 55 = 32.
            Assert.Equal(Mathf.RoundToInt(max * (float)health / raised), p.HealthPoints);
        }

        [Fact]
        public void EveryTransistorPairOfALevelIsPlaced()
        {
            Host host = InCity();
            Scene s = host.Scene;
            // Level 4's first cube, with a second transistor in place of a credit.
            int line = s.CityPoints[3].NumberOfLine;
            string[,] levels = s.Boss.StrGridLevels;
            // The string reads as two pairs, and their first numbers, 8 and 9, become the
            // transistor keys.
            levels[TheBoss.LevelsCol.Tranzistors, line] = "8|15|9|20";
            // One coin fewer leaves room on the cube for the second transistor.
            levels[TheBoss.LevelsCol.AmountOfCoins, line] = (int.Parse(levels[TheBoss.LevelsCol.AmountOfCoins, line]) - 1).ToString();
            s.Boss.AccessKeys.Add(4);
            s.Map.RegenereateAllPoints();
            s.Map.PanelLvlInfo.CurrentLevel = s.CityPoints[3];
            host.Do("press Play");
            host.Do("wait 8");
            // The loaded row is the one edited above.
            Assert.Equal(line, s.Boss.CurrLine);
            var keys = s.Player.TheCube.GetComponentsInChildren<IteamManager>()
                .Where(t => t.IteamType == Type.Tranzistor).Select(t => t.Tranzistor.Key).OrderBy(k => k);
            Assert.Equal(new[] { 8, 9 }, keys);
        }

        [Fact]
        public void ExperienceOverTheThresholdRaisesTheLevelAndTheChosenStat()
        {
            Host host = InLevel();
            PlayerControll p = host.Scene.Player;
            int[] thresholds = host.Scene.Boss.CreateArrExpLvl();
            // thresholds[0] is the experience needed for level 2; one point short leaves the level
            // unchanged.
            p.Experience = thresholds[0] - 1;
            Assert.False(p.CheckLvl());
            Assert.Equal(1, p.PlayersLevel);

            p.Experience = thresholds[0];
            Assert.True(p.CheckLvl());
            Assert.Equal(2, p.PlayersLevel);
            int atack = p.Atack;
            // The level-up panel shows the current attack stat, and pressing Attack picks it.
            Assert.Contains("Attack " + atack, host.Do("wait 0.1"));
            host.Do("press Attack");
            // The chosen stat grows by the first entry of the points array, and the panel closes.
            Assert.Equal(atack + host.Scene.Boss.CreatePTSArrForPlayer()[0], p.Atack);
            Assert.False(host.Scene.Hud.PanelModificate.activeSelf);
        }

        [Fact]
        public void AUsedLifeRegeneratesAfterItsTimeAndIsSaved()
        {
            Host host = InCity();
            LiveManager lives = host.Scene.Lives;
            DateTime before = DateTime.Now;
            lives.UseLive();
            LiveState used = Array.Find(lives.Lives, l => l.StateValue == LiveState.LiveStatesEnum.Regeneration);
            // A used life regenerates 20 minutes after use, bounded by the clock before and after
            // the call.
            Assert.InRange(used.TimeRegeneration, before.AddMinutes(20), DateTime.Now.AddMinutes(20));
            // The time is saved as a string at the life's index in PlayerLifes.
            Assert.Equal(used.TimeRegeneration.ToString(), host.Scene.Boss.ProgressInfo.GetArray("PlayerLifes")[used.Index].Str);

            // A time in the past makes the next frame mark the life Available again.
            used.TimeRegeneration = DateTime.Now.AddSeconds(-1);
            host.Do("wait 0.1");
            Assert.Equal(LiveState.LiveStatesEnum.Available, used.StateValue);
            Assert.Contains("lives: 5/5", host.Screen());
        }

        [Fact]
        public void AFreshSaveHoldsTheDefaultsTheScriptsRead()
        {
            // A new temp path means no earlier save exists, so the defaults get written.
            string prefs = NewPrefs();
            Host host = Start(prefs);
            var save = host.Scene.Boss.ProgressInfo;
            Assert.Equal(0, save.GetNumber("PlayerSkin"));
            Assert.Equal(0, save.GetNumber("OpenLevels"));
            Assert.Equal(0, save.GetNumber("Progress"));
            var lifes = save.GetArray("PlayerLifes");
            Assert.Equal(5, lifes.Length);
            for (int i = 0; i < lifes.Length; i++)
                Assert.True(DateTime.Parse(lifes[i].Str) < DateTime.Now);
            // RateUsArr's first entry holds today's day of year.
            Assert.Equal(DateTime.Now.DayOfYear, (int)save.GetArray("RateUsArr")[0].Number);
            Assert.Contains("ProgressInfo", File.ReadAllText(prefs));
        }

        [Fact]
        public void APaidStoreOpensTheLevelsAboveFive()
        {
            Host host = InCity();
            Scene s = host.Scene;
            // CityPoints[5] is the sixth level; playing it leads to the store's BuyAllLevels
            // button.
            s.Map.PanelLvlInfo.CurrentLevel = s.CityPoints[5];
            host.Do("press Play");
            try
            {
                // A balance of 1 makes the purchase count as owned; finally sets it back to 0 so
                // later tests in the same engine see no purchase.
                StoreInventory.SetBalanceForTests("alllevels", 1);
                host.Do("press BuyAllLevels");
            }
            finally
            {
                StoreInventory.SetBalanceForTests("alllevels", 0);
            }
            Assert.True(MySoomlaStore.IsBought(HideByMarket.Purchases.OpenLevels));
            Assert.False(s.Hud.PanelStore.activeSelf);

            s.Map.PanelLvlInfo.CurrentLevel = s.CityPoints[5];
            host.Do("press Play");
            host.Do("wait 8");
            // After the purchase, the same level loads its own row.
            Assert.Equal(s.CityPoints[5].NumberOfLine, s.Boss.CurrLine);
        }

        [Fact]
        public void TheTutorialCubeIsWalkableBetweenItsItems()
        {
            Host host = InCity();
            host.Scene.CityPoints[0].NumberOfLine = 0;   // a city point on the tutorial's line
            host.Do("press Play");
            host.Do("wait 8");
            Assert.Equal(0, host.Scene.Boss.TotalLVL);
            // The first direction whose tile holds nothing is walkable, and one step counts as one
            // move.
            string empty = host.Around().First(kv => kv.Value.IteamType == Type.Nothing).Key;
            host.Do("press " + empty);
            Assert.Equal(1, host.Scene.Player.MovementsCounter);
        }
    }
}
