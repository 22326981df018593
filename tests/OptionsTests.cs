/*
 * Exercises the options menu opened from the main menu. The tests cover the language entry that
 * renames every open menu, the start language chosen from the system culture, the difficulty that
 * a new battle picks up, and the volume steps. Menu texts are read by reflection through Texts,
 * and Press, Start, Leave and Until come from BuildModeTests. The tests put back the culture and
 * difficulty they change.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using AotPC.Enemies;
using AotPC.Scenes;
using AotPC.Scenes.Menus;
using AotPC.Settings.Languages;
using AotPC.SoundManagement;
using Xunit;
using static AotPC.Tests.BuildModeTests;

namespace AotPC.Tests
{
    [Collection("Game")]
    public class OptionsTests
    {
        private readonly GameFixture game;

        public OptionsTests(GameFixture game)
        {
            this.game = game;
        }

        private OptionsMenu Open()
        {
            MainMenu main = game.Top<MainMenu>();
            // Entry 2 of the main menu with Enter opens the options menu.
            game.Run(() => { main.SelectedEntry = 2; Press(main, Keys.Enter); });
            return game.Top<OptionsMenu>();
        }

        private static string Texts(MenuScene menu)
        {
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            var entries = (IList<MenuEntry>)typeof(MenuScene).GetProperty("MenuEntries", flags).GetValue(menu);
            // MenuEntries and MenuTitle are non-public, so they are read by reflection. The result
            // is the title and then each entry's text, joined with |, as in "Options|Language:
            // English|Difficulty: Normal".
            return typeof(MenuScene).GetProperty("MenuTitle", flags).GetValue(menu) + "|" + string.Join("|", entries.Select(e => e.Text));
        }

        [Fact]
        public void LanguageEntryTurnsEveryOpenMenu()
        {
            CultureInfo culture = null;
            // The game thread's culture is saved, to be set back on that same thread at the end.
            game.Run(() => culture = Thread.CurrentThread.CurrentUICulture);
            MainMenu main = game.Top<MainMenu>();
            OptionsMenu options = Open();
            string[] seen = new string[3];
            for (int i = 0; i < 3; i++)
            {
                game.Run(() => Press(options, Keys.Right));
                game.Frames(1);
                // Run waits for its action to finish, so the lambda reads this pass's i. One frame
                // passes between the press and the reading.
                game.Run(() => seen[i] = Texts(main) + "|" + Texts(options));
            }
            game.Run(() => { Press(options, Keys.Escape); Thread.CurrentThread.CurrentUICulture = culture; });
            Until(game, () => game.Top<OptionsMenu>() == null);
            // From English, three Right presses go to Svenska, Suomi and back to English, and the
            // main menu below changes along with the options menu. These checks come after the
            // menu is closed and the culture restored, so a failure leaves neither behind.
            Assert.Contains("Huvudmeny|Nytt spel", seen[0]);
            Assert.Contains("Inställningar|Språk: Svenska|Svårighetsgrad: Normal", seen[0]);
            Assert.Contains("Päävalikko|Uusi peli", seen[1]);
            Assert.Contains("Asetukset|Kieli: Suomi|Vaikeustaso: Normaali", seen[1]);
            Assert.Contains("Main menu|New game", seen[2]);
            Assert.Contains("Options|Language: English|Difficulty: Normal", seen[2]);
        }

        [Fact]
        public void LanguageStartsFromFinnishOrFinlandSwedishSystemCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            // CheckCurrentCulture is private and static. It is invoked on the test's own thread,
            // whose culture is set before each call, and it returns the language index.
            MethodInfo check = typeof(OptionsMenu).GetMethod("CheckCurrentCulture", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                // A system's culture is its own object, not the one GetCultureInfo caches.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("fi-FI");
                Assert.Equal((int)Languagesenum.Suomi, check.Invoke(null, null));
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("sv-FI");
                Assert.Equal((int)Languagesenum.Svenska, check.Invoke(null, null));
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("fi");
                // A Finnish culture with no region gives English.
                Assert.Equal((int)Languagesenum.Engslish, check.Invoke(null, null));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void HardFromOptionsReachesNextBattle()
        {
            int difficulty = GameConstants.Difficulty;
            GameConstants.Difficulty = 1;
            OptionsMenu options = Open();
            // Difficulty starts at 1, so one Right press on entry 1 makes it 2, the index used
            // below, before Escape closes the menu.
            game.Run(() => { options.SelectedEntry = 1; Press(options, Keys.Right, Keys.Escape); });
            Until(game, () => game.Top<OptionsMenu>() == null);
            GameplayScene battle = Start(game);
            try
            {
                game.Run(() =>
                {
                    // Three updates of 0.9 s pass 2.7 s of battle, after which an enemy must
                    // exist; First.Value throws on an empty list.
                    for (int i = 0; i < 3; i++) battle.Update(GameFixture.Time(0.9), false, false);
                    EnemyL enemy = (EnemyL)battle.LogicHandle.GetEnemies().First.Value;
                    enemy.takeDamage(25);
                    // Both expected values come from index 2 of their tables, so they hold only if
                    // the menu's change reached this battle.
                    Assert.Equal(100f * 100 / GameConstants.baseHealthInfantry[2], enemy.getHealthPercentage());
                    Assert.Equal(GameConstants.baseSpeedInfantry[2], enemy.getSpeed());
                });
            }
            finally
            {
                // Leave runs first and the difficulty goes back after it, whatever the assertions
                // did.
                Leave(game);
                GameConstants.Difficulty = difficulty;
            }
        }

        [Fact]
        public void VolumesMoveByFiveWithinTheirLimits()
        {
            // Master, music and effects volume as rounded percentages joined by /.
            Func<string> shown = () => string.Join("/", new[] { SoundManager.MasterVolume, SoundManager.MusicVolume, SoundManager.SfxVolume }.Select(v => Math.Round(v * 100)));
            Action<Action, int> times = (step, n) => { for (int i = 0; i < n; i++) step(); };
            game.Run(() =>
            {
                SoundManager.IncreaseMasterVolume();
                Assert.Equal("100/25/50", shown());
                // Six decreases from 25: five reach 0 and the sixth is held there.
                times(SoundManager.DecreaseMusicVolume, 6);
                Assert.Equal("100/0/50", shown());
                // Twenty increases reach 100, and the last five are held at the top.
                times(SoundManager.IncreaseMusicVolume, 25);
                Assert.Equal("100/100/50", shown());
                // Lowering master by 5 takes music and effects down by 5 with it.
                SoundManager.DecreaseMasterVolume();
                Assert.Equal("95/95/45", shown());
                times(SoundManager.DecreaseMasterVolume, 20);
                Assert.Equal("0/0/0", shown());
                // Twenty decreases bring all three to 0, and twenty increases bring music and
                // effects back to the 100 and 50 they had before.
                times(SoundManager.IncreaseMasterVolume, 20);
                Assert.Equal("100/100/50", shown());
                // The media player's volume follows the music volume.
                Assert.Equal(SoundManager.MusicVolume, MediaPlayer.Volume);
                // Fifteen steps down from 100 leave music at 25, the value seen at the first
                // check.
                times(SoundManager.DecreaseMusicVolume, 15);
            });
        }
    }
}
