/*
 * Drives the solitaire example from the lobby through clicks and typed commands, then checks the
 * scene hierarchy by path, the session data and recorded signals. The helpers read each card's
 * text from its "label" child, where "##" marks a face-down card, and work out from those texts
 * which face-up card fits the waste card. PlayOut, Win and Lose build on that check to finish
 * hands. Each test boots a fresh world through World.Lobby. The helpers hold no fields of their
 * own and read shared state from Toolbox.Get and Deck.this_deck.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NORVOTEC;
using NORVOTEC.Data;
using NORVOTEC.Signals;
using NORVOTEC.Solitaire.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Tests;

/// <summary>
/// Playing, through the example's typed commands. Shortcuts, named where used: booster meters
/// preset in the session (as a loaded save holds them), `console level N`, and Win, which takes
/// the face-down cards through the lock pick's own Deck.Destroy_n_casual_cards.
/// </summary>
public class PlayingTests
{
    /// <summary>
    /// Scene paths are built by concatenation so that each one can be passed straight to
    /// GameObject.Find through Go.
    /// </summary>
    private const string UI = "[UI]/MasterCanvas/ResizebleCanvas/", Field = UI + "UIE - GameField/", Screen = Field + "GameScreen/";
    private const string Deck_ = Field + "DeckPrefab(Clone)/", Result = UI + "UIE - Result/Popup/PanelBG/", How = UI + "UIE - HowToPlay/";
    /// <summary>
    /// A card's rank is its index in this array, from A at 0 to K at 12.
    /// </summary>
    private static readonly string[] Ranks = "A 2 3 4 5 6 7 8 9 10 J Q K".Split();

    private static DataGameSession Session => Toolbox.Get<DataGameSession>();
    private static GameObject Go(string path) => GameObject.Find(path);
    /// <summary>
    /// An object that is missing or inactive in the hierarchy both count as not shown; Unity's bool
    /// conversion makes the null case false.
    /// </summary>
    private static bool Shown(string path) => Go(path) && Go(path).activeInHierarchy;
    private static string Label(GameObject go) => go.transform.Find("label").GetComponent<TextMeshProUGUI>().text;
    private static string First(string path) => Go(path).transform.GetChild(0).name;
    private static FontStyles Font(string path) => Go(path).GetComponent<TextMeshProUGUI>().fontStyle;
    private static void Full() => Session.listGameBoosters.ForEach(b => b.currentScore = b.targetScore);
    private static float Fill(int i) => Go(Screen + "Booster_0" + i + "/fill").GetComponent<PolyImage>().fillAmount;
    /// <summary>
    /// Only the game's tracked objects whose names start with "card_" count, so the stock, waste
    /// and board are left out.
    /// </summary>
    private static List<GameObject> Cards() => Example.Game.Objects().Select(o => o.go).Where(go => go.name.StartsWith("card_")).ToList();
    /// <summary>
    /// Any card whose label is not "##" counts as face-up.
    /// </summary>
    private static List<GameObject> FaceUp() => Cards().Where(c => Label(c) != "##").ToList();
    private static string Waste() => Label(Go(Deck_ + "Deck/waste"));
    /// <summary>
    /// The stock label must hold its count as the second space-separated word, and any other format
    /// throws here.
    /// </summary>
    private static int Stock() => int.Parse(Label(Go(Deck_ + "Deck/stock")).Split(' ')[1]);
    /// <summary>
    /// The last character is dropped before the lookup, so "10" plus a suit gives index 9; an
    /// unknown rank gives -1.
    /// </summary>
    private static int Rank(string card) => Array.IndexOf(Ranks, card[..^1]);
    /// <summary>
    /// A card fits when its rank is one above or one below the waste card, wrapping from K to A.
    /// For a K on an A: 12-0+14=26, and 26%13=0, so it fits. For a 3 on a 2: 2-1+14=15, and
    /// 15%13=2, so it fits. Equal ranks give 14%13=1, so they don't fit. The +14 keeps the left
    /// side non-negative, since the smallest difference, -12, becomes 2.
    /// </summary>
    private static bool Fits(GameObject card) => (Rank(Label(card)) - Rank(Waste()) + 14) % 13 is 0 or 2;
    /// <summary>
    /// Returns null when nothing fits, and callers use that result as a bool.
    /// </summary>
    private static GameObject Takeable() => FaceUp().FirstOrDefault(Fits);
    /// <summary>
    /// First throws if every face-up card fits.
    /// </summary>
    private static GameObject Refused() => FaceUp().First(c => !Fits(c));

    /// <summary>From the lobby: Play, then Skip to the level the story has reached.</summary>
    private static Example.Game Level(Action inLobby = null)
    {
        var game = World.Lobby();
        // Runs once the lobby is reached and before Play, so session values set here are already
        // in place when the level is built.
        inLobby?.Invoke();
        game.Click("ButtonPlay");
        game.Click("ButtonSkip");
        // The one-second wait lets the level finish appearing before the caller looks at it.
        game.Wait(1);
        return game;
    }

    /// <summary>Takes a card whenever one fits, else turns the stock, until the hand ends.</summary>
    private static void PlayOut(Example.Game game)
    {
        // Clicks the first fitting card, or the stock when none fits, for at most 200 clicks. Each
        // click must hit something, and the assert after the loop fails if 200 clicks didn't end
        // the hand.
        for (int i = 0; i < 200 && !Deck.this_deck.game_end; i++) Assert.True(game.Click(Takeable()?.name ?? "stock"));
        Assert.True(Deck.this_deck.game_end);
    }

    /// <summary>Shortcut: the lock pick's Deck method takes the face-down cards, clicks the rest; a loss is retried.</summary>
    private static void Win(Example.Game game)
    {
        for (int tries = 0; tries < 20; tries++)
        {
            // Per the class summary, this clears the face-down cards so that the hand can usually
            // be finished by clicks.
            Deck.this_deck.Destroy_n_casual_cards(28);
            PlayOut(game);
            game.Wait(1);
            // The result buttons appear only after a wait, as the lost-hand test shows, so the
            // check comes after Wait(1). The Next button stands for a win.
            if (Shown(Result + "Buttons/ButtonNext")) return;
            game.Click("ButtonRetry");
            game.Wait(1);
        }
        Assert.Fail("no hand won in 20 tries");
    }

    /// <summary>Loses the hand: the whole stock is turned before any card is taken.</summary>
    private static void Lose(Example.Game game)
    {
        while (!Deck.this_deck.game_end && Stock() > 0) game.Click("stock");
        // With the stock already empty, PlayOut can only take cards that fit the last waste card,
        // and then the hand ends.
        PlayOut(game);
    }

    [Fact]
    public void StoryGoesLineByLineSendsItsEventAndStartsTheLevel()
    {
        var game = World.Lobby();
        // The recorder is created before Play so that it catches the story's signal.
        var events = new Recorder<SignalStoryTale>();
        game.Click("ButtonPlay");
        string screen = game.Show();
        Assert.False(Shown(UI + "UIE - Lobby"));
        Assert.Contains("Panel_left/popup/title: Princess", screen);
        Assert.Contains("content: What a lovely morning in the forest!", screen);
        Assert.Contains("main/ButtonSkip/label: Skip", screen);
        Assert.Equal("princess(Clone)", First(UI + "UIE - StoryTale/main/Pers_left"));
        game.Click("ButtonOver");
        Assert.Contains("Panel_right/popup/title: Fairy", game.Show());
        game.Click("ButtonOver");
        // Single throws unless exactly one SignalStoryTale was sent by this point.
        Assert.Equal(("AnimationEvent", "KidnapPrince"), (events.Got.Single().Name, events.Got.Single().Value));
        Assert.Contains("popup/content: Then I will find him.", game.Show());
        game.Click("ButtonOver");
        Assert.False(Shown(UI + "UIE - StoryTale"));
        Assert.True(Shown(Deck_ + "board_01(Clone)"));
    }

    [Fact]
    public void SkipStartsTheLevelTheStoryHasReached()
    {
        var game = World.Lobby();
        // The command moves the story on to level 1, so Skip opens board_02 with stage 0 and level
        // 1.
        game.Command("console level 1"); // shortcut
        game.Click("ButtonPlay");
        game.Click("ButtonSkip");
        Assert.False(Shown(UI + "UIE - StoryTale"));
        Assert.True(Shown(Deck_ + "board_02(Clone)"));
        Assert.Equal((0, 1), (Session.stage, Session.level));

        // A first line for level 1 (shortcut: set on the loaded location): Play shows it, and Skip
        // stays on it and starts level 0.
        game = World.Lobby();
        // The location data is changed after the lobby and before Play, so Play reads the changed
        // value.
        Toolbox.Get<DataGameLocations>().dataLocations[0].location.story_line[0].levelToShow = 1;
        game.Click("ButtonPlay");
        Assert.Contains("content: What a lovely morning in the forest!", game.Show());
        game.Click("ButtonSkip");
        Assert.Equal(0, Session.storyLine);
        Assert.True(Shown(Deck_ + "board_01(Clone)"));
    }

    [Fact]
    public void LevelStartBuildsTheDeckAndShowsTheSessionsMeters()
    {
        // The lock pick is listGameBoosters[1] but Booster_02 on screen, so Fill is numbered from
        // 1. A score of 4 of 8 shows as a fill of 0.5.
        Level(() => Session.listGameBoosters[1].currentScore = 4); // shortcut: lock pick at 4 of 8
        Assert.True(Shown(Deck_ + "board_01(Clone)/card_27"));
        Assert.Equal("Menu", Label(Go(Screen + "Menu")));
        // 28 cards on the board, 10 of them face-up, and 23 in the stock.
        Assert.Equal((28, 10), (Cards().Count, FaceUp().Count));
        Assert.Equal(23, Stock());
        Assert.Equal((0f, 0.5f, 0f), (Fill(1), Fill(2), Fill(3)));
    }

    [Fact]
    public void AHandTakesAdjoiningCardsTurnsTheStockUndoesAndFillsTheMeters()
    {
        var game = Level(() => Session.listGameBoosters[0].currentScore = 4); // shortcut: sword at 4 of 5
        var refused = Refused();
        game.Click(refused.name);
        Assert.True(refused.activeSelf);
        int stock = Stock();
        game.Click("stock");
        Assert.Equal(stock - 1, Stock());
        // Turns the stock at most 23 times until a card fits. If none does, Takeable returns null
        // and card.name throws.
        for (int i = 0; i < 23 && !Takeable(); i++) game.Click("stock");

        var card = Takeable();
        string before = Waste(), taken = Label(card);
        game.Click(card.name);
        Assert.Equal((false, taken), (card.activeSelf, Waste()));
        // Undo brings back both the taken card and the waste card it covered.
        game.Click("undo");
        Assert.Equal((true, before), (card.activeSelf, Waste()));

        int combo = 0;
        // combo counts the takes made in a row before the stock is turned.
        for (; Takeable(); combo++) game.Click(Takeable().name);
        game.Click("stock");
        // The sword, at 4 of 5, reaches 5, which the test expects whatever the combo. The lock
        // pick's expectation is capped at 8, its target, and the third meter's expectation is the
        // full combo.
        Assert.Equal(new[] { 5, Math.Min(combo, 8), combo }, Session.listGameBoosters.Select(b => b.currentScore));
        Assert.True(Shown(Screen + "Particles") && Go(Screen + "Particles/sparks").GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void FullBoostersPickShuffleAndSwordEachEmptyingItsMeter()
    {
        // Full is passed as the lobby action, so every meter is at its target when the level
        // starts.
        var game = Level(Full); // shortcut: full meters
        Assert.Equal((1f, 1f, 1f), (Fill(1), Fill(2), Fill(3)));
        game.Click("Booster_02");
        // The lock pick takes 3 cards (28 to 25) and empties its meter.
        Assert.Equal((25, 0f), (Cards().Count, Fill(2)));
        var faces = FaceUp().Select(c => c.name + Label(c)).ToList();
        game.Click("Booster_03");
        // The shuffle is detected by comparing name and label pairs; the card count stays the
        // same.
        Assert.NotEqual(faces, FaceUp().Select(c => c.name + Label(c)).ToList());
        Assert.Equal((25, 0f), (Cards().Count, Fill(3)));

        game.Click("Booster_01");
        var cursor = Go(Field + "CursorArea/CursorSword(Clone)");
        // The sword cursor follows the mouse one frame after it moves.
        Host.SetMouse(false, new Vector2(300, 200));
        game.Wait(Example.Game.FrameTime);
        Assert.Equal(new Vector3(300, 200, 0), cursor.transform.position);
        var card = Refused();
        game.Click(card.name);
        // The sword removes a card even when that card doesn't fit the waste.
        Assert.False(card.activeSelf);
        Assert.Equal((0, 0f), (Go(Field + "CursorArea").transform.childCount, Fill(1)));
    }

    [Fact]
    public void ASecondTapCancelsTheSwordALostHandFailsAndNoBoosterWorksAfterIt()
    {
        var game = Level(Full); // shortcut: full meters
        game.Click("Booster_01");
        game.Click("Booster_01");
        // A second tap removes the cursor, and the meter stays empty.
        Assert.Equal((0, 0f), (Go(Field + "CursorArea").transform.childCount, Fill(1)));
        game.Click("Booster_01");
        // With an empty meter, a third tap creates no cursor, and the refused card below stays in
        // play.
        Assert.Equal(0, Go(Field + "CursorArea").transform.childCount);
        var card = Refused();
        game.Click(card.name);
        Assert.True(card.activeSelf);

        Lose(game);
        Assert.Contains("PanelBG/Title/label: Hand 1 Fail", game.Show());
        // The result buttons are hidden at first and appear only after a one-second wait.
        Assert.False(Shown(Result + "Buttons"));
        game.Wait(1);
        Assert.Equal((true, false), (Shown(Result + "Buttons/ButtonRetry"), Shown(Result + "Buttons/ButtonNext")));
        Assert.Equal(FontStyles.Bold | FontStyles.Strikethrough, Font(Result + "Item/value"));
        Assert.Equal("MarkX(Clone)", First(Result + "Rows/row_0/stars"));
        // onClick is invoked directly, without game.Click. After the loss the full meters stay at
        // 8 and 10, their targets.
        Go(Screen + "Booster_02").GetComponent<Button>().onClick.Invoke();
        Go(Screen + "Booster_03").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(new[] { 8, 10 }, Session.listGameBoosters.Skip(1).Select(b => b.currentScore));
    }

    [Fact]
    public void PauseResumesOpensOptionsAndHowToPlayAndQuitsTheHand()
    {
        var game = Level();
        game.Click("Menu");
        Assert.Equal((false, StateGlobal.PAUSE), (Shown(Field), Session.State));
        Assert.Contains("PausePopup/Popup/PanelBG/Buttons/ButtonHowToPlay/label: How to play", game.Show());
        game.Click("Resume");
        Assert.Equal((true, false, StateGlobal.NONE), (Shown(Field), Shown(UI + "UIE - PausePopup"), Session.State));

        game.Click("Menu");
        game.Click("ButtonOptions");
        Assert.True(Shown(UI + "UIE - Options/PopupOptions"));
        game.Click("PopupOptions/Popup/PanelBG/Buttons/ButtonOK");

        game.Click("ButtonHowToPlay");
        Assert.Contains("page_1/text: Tap a face-up card", game.Show());
        game.Click("UIE - HowToPlay/ButtonNext");
        Assert.Equal((false, true), (Shown(How + "page_1"), Shown(How + "page_2")));
        game.Click("UIE - HowToPlay/ButtonNext");
        game.Click("UIE - HowToPlay/ButtonNext");
        Assert.Equal((true, false), (Shown(How + "page_1"), Shown(How + "page_3")));
        game.Click("UIE - HowToPlay/ButtonPrev");
        Assert.Contains("page_3/text: Combos fill the boosters.", game.Show());
        Assert.False(Shown(How + "page_1"));
        game.Click("UIE - HowToPlay/ButtonOK");
        Assert.False(Shown(How));

        game.Click("ButtonQuitHand");
        Assert.Equal((false, false, true), (Shown(UI + "UIE - PausePopup"), Shown(Field), Shown(UI + "UIE - Lobby")));
        Assert.Null(Go(Deck_));
    }

    [Fact]
    public void AWonHandShowsItsResultIsSavedAndRetryAndNextGoOn()
    {
        var game = Level();
        Win(game);
        Assert.False(Shown(Field));
        // The expected result texts are built from the saved hand record, not from fixed numbers.
        var hand = Session.listChapters[0].Hands[0];
        string screen = game.Show();
        Assert.Contains("PanelBG/Title/label: Hand 1 Complete", screen);
        Assert.Contains("Score/value: " + hand.Score, screen);
        Assert.Contains($"Multiplier/value: {hand.ComboBest} <size=40>(best combo: {hand.ComboBest})</size>", screen);
        // The bonus is 100 per unused card.
        Assert.Contains($"Bonus/value: {hand.CardsSaved * 100} <size=40>(unused cards: {hand.CardsSaved})</size>", screen);
        Assert.Contains("Total/value: " + hand.ScoreTotal, screen);
        Assert.Contains("Item/value: Bronze key", screen);
        Assert.Equal(FontStyles.Bold, Font(Result + "Item/value"));
        Assert.Equal("Star" + hand.Stars + "(Clone)", First(Result + "Rows/row_0/stars"));
        Assert.Single(Go(Result + "Rows/row_0/perfect").transform.Cast<Transform>());
        Assert.False(Shown(Result + "Rows/row_1/stars"));

        game.Click("ButtonRetry");
        game.Wait(1);
        Assert.False(Shown(Result));
        Assert.True(Shown(Deck_ + "board_01(Clone)"));
        Assert.Equal(28, Cards().Count);
        Win(game);
        game.Click("ButtonNext");
        game.Wait(1);
        Assert.True(Shown(Deck_ + "board_02(Clone)"));

        // The result saved the story's position: a new start in this folder reads it.
        World.Restart();
        Assert.Equal((0, 0, 2), (Session.stage, Session.level, Session.storyLine));
    }

    [Fact]
    public void ChaptersLoadTheNextLocationAndTheStoryFinishReturnsToTheLobby()
    {
        var game = World.Lobby();
        game.Click("ButtonPlay");
        // Three ButtonOver clicks go through the opening story, as in the first test.
        for (int i = 0; i < 3; i++) game.Click("ButtonOver");
        // Checks that the board is shown, wins the hand, then moves on to the next level.
        void Next(string board)
        {
            Assert.True(Shown(Deck_ + board + "(Clone)"));
            Win(game);
            game.Click("ButtonNext");
            game.Wait(1);
        }
        Next("board_01");
        Next("board_02");
        Assert.Contains("content: Well done! The old bridge", game.Show());
        game.Click("ButtonOver");
        game.Click("ButtonOver");
        Next("board_03");
        Assert.Contains("popup/content: The Witch flew to her tower", game.Show());
        // The last child of LocationBG is taken as the current background.
        Assert.Equal("bg_01_night(Clone)", Go(UI + "LocationBG").transform.Cast<Transform>().Last().name);

        game.Click("ButtonOver");
        string screen = game.Show();
        Assert.Contains("SoundManager: music_02 (loop)", screen);
        Assert.Contains("SoundManager: ambient_02 (loop)", screen);
        Assert.Contains("popup/content: Who dares to climb my tower?", screen);
        Assert.Equal((1, 0, 0), (Session.stage, Session.level, Session.storyLine));
        game.Click("ButtonOver");
        game.Click("ButtonOver");
        Next("board_04");
        Next("board_05");
        Assert.Contains("popup/content: My brave daughter", game.Show());

        game.Click("ButtonOver");
        screen = game.Show();
        Assert.Contains("content: Thank you, Princess.", screen);
        Assert.Contains("SfxManager: Win", screen);
        // The Skip button is hidden on the closing story.
        Assert.False(Shown(UI + "UIE - StoryTale/main/ButtonSkip"));
        Assert.True(Toolbox.Get<DataGameLocations>().isGameOver);
        game.Click("ButtonOver");
        Assert.Equal((false, true), (Shown(UI + "UIE - StoryTale"), Shown(UI + "UIE - Lobby")));
    }

    [Fact]
    public void AnInfoButtonShowsItsTooltipUntilTheNextPress()
    {
        var game = Level();
        game.Click("Info_01");
        Assert.Contains("Info_01/TooltipTemplate(Clone)/bg/label: Sword: removes the next card", game.Show());
        // A tooltip stays open after a one-second wait.
        game.Wait(1);
        Assert.True(Shown(Screen + "Info_01/TooltipTemplate(Clone)"));
        game.Click("Info_02");
        Assert.False(Shown(Screen + "Info_01/TooltipTemplate(Clone)"));
        Assert.True(Shown(Screen + "Info_02/TooltipTemplate(Clone)"));
        // A mouse press anywhere closes the open tooltip after one frame.
        Host.SetMouse(true, Vector2.zero);
        game.Wait(Example.Game.FrameTime);
        Assert.False(Shown(Screen + "Info_02/TooltipTemplate(Clone)"));
    }
}
