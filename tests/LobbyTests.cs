/*
 * Starts the game through World, waits in game seconds, clicks controls by name and reads the
 * screen through game.Show and scene labels. Text and Shown look up single objects by their full
 * hierarchy paths, and Bottom is the lobby's bottom panel that many checks go through. Several
 * tests restart on the same save so that what persists between starts is checked on a fresh start.
 */
using System.IO;
using System.Linq;
using NORVOTEC;
using NORVOTEC.Data;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The lobby's jobs, run through the example's typed commands.
    /// </summary>
    public class LobbyTests
    {
        private const string Bottom = "[UI]/MasterCanvas/ResizebleCanvas/UIE - Lobby/Location_Canvas/PanelBottom/";

        /// <summary>
        /// Throws if the path or its text component is missing, which fails the test.
        /// </summary>
        private static string Text(string path)
        {
            return GameObject.Find(path).GetComponent<TextMeshProUGUI>().text;
        }

        private static bool Shown(string path)
        {
            // A path that is not found counts as hidden, and so does an object under an inactive
            // parent.
            var go = GameObject.Find(path);
            return go && go.activeInHierarchy;
        }

        [Fact]
        public void FirstRunMakesTheProfileAndTheNextStartGoesToTheLobby()
        {
            var game = World.Start();
            // Sixteen seconds in, the intro story is on screen and the rename prompt is not; four
            // more seconds end the story and bring up the prompt.
            game.Wait(16);
            Assert.Contains("UIE - Story/intro: Story", game.Show());
            Assert.False(Shown("[UI]/MasterCanvas/ResizebleCanvas/UIE - Rename"));

            game.Wait(4);
            Assert.False(Shown("[UI]/MasterCanvas/ResizebleCanvas/UIE - Story"));
            Assert.Contains("UIE - Rename/Popup/PanelBG/Title/label: Enter your name", game.Show());
            game.Set("InputField", "Alice");
            game.Click("ButtonYes");
            // Yes with a name entered makes the profile and lands in the lobby with its welcome.
            Assert.Equal("Welcome Alice", Text(Bottom + "Panel_Welcome/label"));

            // The restart uses the same save, so the lobby comes up directly with the stored name.
            game = World.Restart();
            Assert.False(Shown("[UI]/MasterCanvas/ResizebleCanvas/UIE - Rename"));
            Assert.Equal("Welcome Alice", Text(Bottom + "Panel_Welcome/label"));

            // Deleting the only profile asks for a first one again; an unreadable save starts
            // as a first run.
            game.Click("Change player");
            // delete#1 is the first profile's delete button; Yes confirms it.
            game.Click("delete#1");
            game.Click("ButtonYes");
            Assert.Contains("UIE - Rename/Popup/PanelBG/Title/label: Enter your name", game.Show());
            // Overwriting the save file with text that is not a save makes the next start a first
            // run.
            string save = "c:/Games/LORVOZA/Princess Solitaire/Player.dat";
            File.WriteAllText(save, "not a save");
            game = World.Restart();
            Assert.Contains("UIE - Rename/Popup/PanelBG/Title/label: Enter your name", game.Show());
            // The start leaves the unreadable file exactly as it was written.
            Assert.Equal("not a save", File.ReadAllText(save));
        }

        [Fact]
        public void AnEmptyNameMakesTheLocalizedGuest()
        {
            // The name passed to Lobby is what gets typed at the prompt; an empty one gives the
            // localized Guest.
            var game = World.Lobby("");
            Assert.Equal("Welcome Guest", Text(Bottom + "Panel_Welcome/label"));
        }
    
        [Fact]
        public void BootReadsTheConfigAndShowsTheLogoThenTheSplashThenLoading()
        {
            var game = World.Start();
            var logo = GameObject.Find("[UI]/MasterCanvas/logo").GetComponent<UnityEngine.UI.Image>();
            // Timings from start: the logo shows at 1 second, has a different sprite by 3.5, the
            // loading screen appears between 3.5 and 6.5, and the lobby is up by 20.5.
            game.Wait(1);
            Sprite portal = logo.sprite;
            Assert.True(logo.gameObject.activeSelf);
            game.Wait(2.5f);
            Assert.NotSame(portal, logo.sprite);
            Assert.False(Shown("[UI]/MasterCanvas/UIE - Loading"));
            game.Wait(3);
            Assert.True(Shown("[UI]/MasterCanvas/UIE - Loading"));
            game.Wait(14);
            // With the default config, the language block in Options is active and More games is
            // shown.
            Assert.True(GameObject.Find("[UI]/MasterCanvas/ResizebleCanvas/UIE - Options/PopupOptions/Popup/PanelBG/block_lang").activeSelf);
            Assert.True(Shown(Bottom + "ButtonMoreGames"));
        }

        [Fact]
        public void OneLanguageAndNoMoreGamesHideTheirButtonsAndConsoleOffRefuses()
        {
            // Settings after the name go into the config as key=value lines.
            var game = World.Lobby("Alice", "used_language=en", "more_games=off", "console=off");
            Assert.False(GameObject.Find("[UI]/MasterCanvas/ResizebleCanvas/UIE - Options/PopupOptions/Popup/PanelBG/block_lang").activeSelf);
            Assert.False(Shown(Bottom + "ButtonMoreGames"));
            // The console refuses with a message, and the stage command has no effect.
            Assert.StartsWith("Console disabled", game.Command("console stage 1"));
            Assert.Equal(0, Toolbox.Get<DataGameSession>().stage);
        }
    
        [Fact]
        public void LoadingRunsEachInitStepOnceAndTheBarToTheLobby()
        {
            var game = World.Start();
            var steps = new Recorder<NORVOTEC.Signals.SignalInitingChange>();
            var percents = new System.Collections.Generic.List<string>();
            // Steps one frame at a time, up to 600 frames, until the lobby shows, keeping each
            // non-empty percent label seen along the way.
            for (int i = 0; i < 20 * 30 && !Shown("[UI]/MasterCanvas/ResizebleCanvas/UIE - Lobby"); i++)
            {
                game.Wait(Example.Game.FrameTime);
                var label = GameObject.Find("[UI]/MasterCanvas/UIE - Loading/Label_text");
                if (label && label.activeInHierarchy && label.GetComponent<TextMeshProUGUI>().text != "") percents.Add(label.GetComponent<TextMeshProUGUI>().text);
            }

            // One step at a time: each names its stage, then reports 1 of 2, 2 of 2, then Finish.
            const int start = NORVOTEC.Signals.SignalInitingChange.Tag.InitSequenceStart, advance = NORVOTEC.Signals.SignalInitingChange.Tag.InitAdvance;
            // Progress is overall, not per step: Settings reaches 0.5, Sounds reaches 1, and the
            // last signal repeats 1 while naming Finish.
            Assert.Equal(new[] { start, advance, start, advance, advance }, steps.Got.Select(s => s.tag));
            Assert.Equal(new[] { "Settings", "Sounds" }, steps.Got.Where(s => s.tag == start).Select(s => s.Next));
            Assert.Equal(new[] { 0.5f, 1f, 1f }, steps.Got.Where(s => s.tag == advance).Select(s => s.progress));
            Assert.Equal("Finish", steps.Got.Last().Next);
            // The bar's label passes 15% on its way up.
            Assert.Contains("15%", percents);
            Assert.Equal("100%", percents.Last());
            // OrderBy is stable, so this equality means the percentages never went down.
            Assert.Equal(percents.OrderBy(p => int.Parse(p.TrimEnd('%'))), percents);
            // Once the lobby is up, the loading screen object no longer exists at all.
            Assert.Null(GameObject.Find("[UI]/MasterCanvas/UIE - Loading"));
        }

        [Fact]
        public void LobbyShowsLocalizedLabelsTheBackdropAndLoopsTheLocationSounds()
        {
            var game = World.Lobby();
            string screen = game.Show();
            Assert.Contains("ButtonPlay/label: Play", screen);
            Assert.Contains("Panel_Welcome/label: Welcome Alice", screen);
            // The lobby's music and its ambience both loop.
            Assert.Contains("[audio] SoundManager: music_01 (loop)", screen);
            Assert.Contains("[audio] SoundManager: ambient_01 (loop)", screen);
            // The lobby backdrop prefab is instantiated as the first child of LocationBG.
            Assert.Equal("LobbyBackdrop(Clone)", GameObject.Find("[UI]/MasterCanvas/ResizebleCanvas/LocationBG").transform.GetChild(0).name);
        }

        [Fact]
        public void ProfilesAreListedSelectedDeletedAfterYesAndMadeByName()
        {
            var game = World.Lobby();
            game.Click("Change player");
            // A new profile is selected when it is made, so the welcome shows its name.
            game.Click("NEW");
            game.Set("InputField", "Bob");
            game.Click("ButtonYes");
            Assert.Equal("Welcome Bob", Text(Bottom + "Panel_Welcome/label"));
            Assert.Contains("Panel/ButtonPlayer(Clone)/label: Bob", game.Show());

            game.Click("Alice");
            Assert.Equal("Alice", Toolbox.Get<DataGameSession>().PlayerName);
            // delete#2 is the second profile's button. No keeps both profiles, and Yes removes the
            // second one.
            game.Click("delete#2");
            game.Click("ButtonNo");
            Assert.Equal(2, Toolbox.Get<DataGameSession>().Saves.Saves.Count);
            game.Click("delete#2");
            game.Click("ButtonYes");
            Assert.Equal(new[] { "Alice" }, Toolbox.Get<DataGameSession>().Saves.Saves.Select(s => s.Name));

            // The first profile plus five new ones make six, after which NEW is no longer shown.
            // Click then returns false and the loop stops, so P5 is never made.
            for (int i = 0; i < 6; i++)
            {
                if (!game.Click("NEW")) break;
                game.Set("InputField", "P" + i);
                game.Click("ButtonYes");
            }
            Assert.Equal(6, Toolbox.Get<DataGameSession>().Saves.Saves.Count);
            Assert.DoesNotContain(": NEW", game.Show());

            // Deleting the selected profile selects the one after it, or the one before when it
            // was the last, and leaves the others as they were.
            game.Click("delete#6");
            game.Click("ButtonYes");
            Assert.Equal("P3", Toolbox.Get<DataGameSession>().PlayerName);
            // The first profile is selected and deleted, so P0, the one after it, becomes selected
            // at slot 0.
            game.Click("Alice");
            game.Click("delete#1");
            game.Click("ButtonYes");
            Assert.Equal(new[] { "P0", "P1", "P2", "P3" }, Toolbox.Get<DataGameSession>().Saves.Saves.Select(s => s.Name));
            Assert.Equal(("P0", 0), (Toolbox.Get<DataGameSession>().PlayerName, Toolbox.Get<DataGameSession>().Saves.currentSlot));

            // OK closes the change-player panel.
            game.Click("ButtonOK");
            Assert.False(Shown("[UI]/MasterCanvas/ResizebleCanvas/UIE - ChangePlayer"));
        }

        [Fact]
        public void OptionsSetTheMixerAndLanguageAndAreKeptForTheNextStart()
        {
            var game = World.Lobby();
            game.Click("Options");
            Assert.Contains("Label_version: Build v1.0.0", game.Show());
            // Slider values map to mixer decibels: 0.5 gives -30 and 1 gives 0.
            game.Set("Slider_Music", "0.5");
            game.Set("Slider_Sound", "1");
            Assert.Contains("[mixer] musicVolume = -30", game.Show());
            Assert.Contains("[mixer] sfxVolume = 0", game.Show());
            // ButtonNext moves to the next language, here French, and relabels the lobby at once.
            game.Click("ButtonNext");
            Assert.Contains("ButtonPlay/label: Jouer", game.Show());
            Assert.Equal("FR", Text("[UI]/MasterCanvas/ResizebleCanvas/UIE - Options/PopupOptions/Popup/PanelBG/block_lang/label_lang"));
            game.Click("Toggle_FullScreen");
            Assert.True(Screen.fullScreen);
            game.Click("ButtonOK");
            Assert.False(Shown("[UI]/MasterCanvas/ResizebleCanvas/UIE - Options"));

            // Both the language and the music volume are back on the next start.
            game = World.Restart();
            string screen = game.Show();
            Assert.Contains("ButtonPlay/label: Jouer", screen);
            Assert.Contains("[mixer] musicVolume = -30", screen);
        }

        [Fact]
        public void ATapPlaysButtonTapOnTheEffectsSourceAndAnUnknownEffectNothing()
        {
            var game = World.Lobby();
            var sfx = GameObject.Find("SfxManager").GetComponent<AudioSource>();
            // Stopped first, so isPlaying can only come from the click.
            sfx.Stop();
            game.Click("Options");
            Assert.Equal("ButtonTap", sfx.clip.name);
            Assert.True(sfx.isPlaying);

            sfx.Stop();
            // An effect name with no clip plays nothing and does not throw.
            ProcessingSignals.Send(new NORVOTEC.Signals.SignalSoundFX { tag = NORVOTEC.Signals.SignalSoundFX.Tag.PlaySFX, Name = "NoSuchEffect" });
            Assert.False(sfx.isPlaying);
        }

        [Fact]
        public void ExitAsksAndOnlyYesEnds()
        {
            var game = World.Lobby();
            game.Click("Exit");
            Assert.Contains("UIE - Ask/Popup/PanelBG/Content", game.Show());
            game.Click("ButtonNo");
            // No only closes the question.
            Assert.False(Host.QuitRequested);
            Assert.False(Shown("[UI]/MasterCanvas/ResizebleCanvas/UIE - Ask"));
            game.Click("Exit");
            game.Click("ButtonYes");
            Assert.True(Host.QuitRequested);

            // A disposed lobby leaves no listener on the buttons.
            game = World.Lobby();
            // Disposing removes the lobby's button listeners, so Exit no longer opens the
            // question.
            Toolbox.Get<NORVOTEC.MainUI.ProcessingLobby>().Dispose();
            game.Click("Exit");
            Assert.False(Shown("[UI]/MasterCanvas/ResizebleCanvas/UIE - Ask"));
        }

        [Fact]
        public void PauseShowsAndHidesThePausedText()
        {
            var game = World.Lobby();
            // Pausing shows the paused popup, and unpausing hides it.
            game.Pause(true);
            Assert.Contains("UIE - Paused/WaitPopup/Content/label: Paused", game.Show());
            game.Pause(false);
            Assert.False(Shown("[UI]/MasterCanvas/ResizebleCanvas/UIE - Paused"));
        }

        [Fact]
        public void ResizeRefitsTheCanvasToTheBackground()
        {
            var game = World.Lobby();
            // After a resize to 1280 by 720, the canvas width matches the 1280 width.
            game.Resize(1280, 720);
            var canvas = GameObject.Find("[UI]/MasterCanvas/ResizebleCanvas").GetComponent<RectTransform>();
            Assert.Equal(1280f, canvas.sizeDelta.x);
        }

        [Fact]
        public void ConsoleLoadsAStageStoresALevelAndPrintsAValue()
        {
            var game = World.Lobby();
            // Loading stage 1 switches the music to a looping music_02.
            game.Command("console stage 1");
            Assert.Contains("[audio] SoundManager: music_02 (loop)", game.Show());
            game.Command("console level 2");
            Assert.Equal(2, Toolbox.Get<DataGameSession>().level);
            // A key given without a value prints its current value followed by a newline.
            Assert.Equal("level = 2\n", game.Command("console level"));
        }
    }
}
