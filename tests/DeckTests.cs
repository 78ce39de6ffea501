/*
 * Drives a dealt hand through clicks and reads it back only through the board's labels. Play
 * reaches the deck from the lobby; Card, Waste and Stock read label text; FaceUp, Left and
 * Adjoining turn those labels into board indices 0 to 27. Seek and TakeAll move a deal forward
 * with real stock turns and taps, Redeal deals again on the same deck, and Booster fills a
 * booster's meter before pressing it. Every test begins with Play, because all the helpers use the
 * fields it sets: _game, _deck and the signal recorder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NORVOTEC;
using NORVOTEC.Data;
using NORVOTEC.Data.Solitaire;
using NORVOTEC.Princess;
using NORVOTEC.Signals;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The deck's rules on a real deal: the lobby's Play, the story skipped, the level's deck. Deals
    /// are random, so each test plays or re-deals (a bounded number of times) to the situation it needs.
    /// </summary>
    public class DeckTests
    {
        /// <summary>
        /// One character per rank, lowest first; Rank looks up a label's first character here, so
        /// "K" gives 12 and "A" gives 0.
        /// </summary>
        private const string Ranks = "A234567891JQK";

        private Example.Game _game;
        private Deck _deck;
        /// <summary>
        /// Hears every SignalUIChange sent after Play; tests clear Got before the part they check.
        /// </summary>
        private Recorder<SignalUIChange> _signals;

        private void Play()
        {
            _game = World.Lobby();
            _game.Click("ButtonPlay");
            // Presses Skip up to ten times, a second apart, and stops as soon as the deck object
            // exists in the game field.
            for (int i = 0; i < 10 && !GameObject.Find("[UI]/MasterCanvas/ResizebleCanvas/UIE - GameField/DeckPrefab(Clone)/Deck"); i++)
            {
                _game.Click("ButtonSkip");
                _game.Wait(1);
            }
            // Read only after the deck object shows; a null here means the ten presses ran out
            // before the deal appeared.
            _deck = Deck.this_deck;
            Assert.NotNull(_deck);
            _signals = new Recorder<SignalUIChange>();
        }

        private void Redeal()
        {
            // Init deals again on the same deck, and one frame is run before any label is read;
            // clearing Got drops the signals of the deal itself.
            _deck.Init();
            Host.RunFrame(Example.Game.FrameTime);
            _signals.Got.Clear();
        }

        /// <summary>A board card's label, or null once it is off the board.</summary>
        private string Card(int i)
        {
            // Names are two-digit, so board card 5 is "card_05"; a face-down card's label reads
            // "##".
            var card = _deck.board.Find($"card_{i:00}");
            return card.gameObject.activeSelf ? card.Find("label").GetComponent<TextMeshProUGUI>().text : null;
        }

        private string Waste => _deck.transform.Find("waste/label").GetComponent<TextMeshProUGUI>().text;

        /// <summary>
        /// The stock label's second space-separated word is the number of cards still in the stock.
        /// </summary>
        private int Stock => int.Parse(_deck.transform.Find("stock/label").GetComponent<TextMeshProUGUI>().text.Split(' ')[1]);

        private List<int> FaceUp() => Enumerable.Range(0, 28).Where(i => Card(i) != null && Card(i) != "##").ToList();

        private List<int> Left() => Enumerable.Range(0, 28).Where(i => Card(i) != null).ToList();

        /// <summary>
        /// A character not in Ranks gives -1. Adjoin takes |Rank(a) - Rank(b)| % 11: a king and an
        /// ace give 12 % 11 = 1, a 5 and a 6 give 1, and equal ranks give 0.
        /// </summary>
        private static int Rank(string card) => Ranks.IndexOf(card[0]);

        // Ranks one apart, or twelve apart (king and ace).
        private static bool Adjoin(string a, string b) => Math.Abs(Rank(a) - Rank(b)) % 11 == 1;

        /// <summary>The first face-up board card that fits, or -1.</summary>
        private int FaceUp(Func<string, bool> fits) => FaceUp().Where(i => fits(Card(i))).DefaultIfEmpty(-1).First();

        /// <summary>
        /// -1 when no face-up card adjoins the current waste card.
        /// </summary>
        private int Adjoining() => FaceUp(c => Adjoin(c, Waste));

        /// <summary>
        /// Click returns whether something named card_NN was clicked; a false fails the test at
        /// once.
        /// </summary>
        private void Tap(int i) => Assert.True(_game.Click($"card_{i:00}"));

        /// <summary>The two cards over board card i in the three peaks (rows of 3, 6, 9 and 10).</summary>
        private static int[] Over(int i)
        {
            // The rows hold indices 0-2, 3-8, 9-17 and 18-27. The top row uses j = 2i+3 (card 1
            // gives 5, 6). The second row uses (i-3) + (i-3)/2 + 9 (card 5 gives 2 + 1 + 9 = 12,
            // so 12, 13). The third row uses i+9 (card 17 gives 26, 27). The bottom row, 18 and
            // up, has nothing over it.
            int j = i < 3 ? 2 * i + 3 : i < 9 ? i - 3 + (i - 3) / 2 + 9 : i - 9 + 18;
            return i < 18 ? new[] { j, j + 1 } : new int[0];
        }

        /// <summary>
        /// Turns the stock (never its last card, which could end the hand) and re-deals until found.
        /// </summary>
        private void Seek(Func<bool> found)
        {
            // At most 60 deals. Each deal is played by stock turns alone until found holds, and it
            // is dropped for a new deal once fewer than two stock cards are left.
            for (int deal = 0; deal < 60; deal++)
            {
                while (true)
                {
                    // found may itself play, as TakeAll does, so it is checked again after every
                    // stock turn.
                    if (found()) return;
                    if (Stock < 2) break;
                    _game.Click("stock");
                }
                Redeal();
            }
            Assert.Fail("no deal gave the situation");
        }

        /// <summary>Takes adjoining cards while there are any; the number taken.</summary>
        private int TakeAll()
        {
            int taken = 0;
            // The assignment inside the condition picks the next adjoining card. The loop stops at
            // the end of the hand, when no card adjoins, or after 28 takes, the size of the board.
            for (int i; !_deck.game_end && taken < 28 && (i = Adjoining()) >= 0; taken++) Tap(i);
            return taken;
        }

        /// <summary>Fills a booster's meter as combos would, and presses it once it shows full.</summary>
        private void Booster(int index)
        {
            // Setting currentScore to targetScore and then sending the StateUpdate for
            // GameFieldBOOSTERS is what makes the button show full. The one-second wait comes
            // before the press, and index 0 is pressed as Booster_01.
            var booster = Toolbox.Get<DataGameSession>().listGameBoosters[index];
            booster.currentScore = booster.targetScore;
            ProcessingSignals.Send(new SignalUIChange { tag = Tag.StateUpdate, Name = "GameFieldBOOSTERS" });
            _game.Wait(1);
            Assert.True(_game.Click($"Booster_0{index + 1}"));
        }

        private DataHand Hand()
        {
            var session = Toolbox.Get<DataGameSession>();
            // The hand being played is the one at the session's level index within the chapter at
            // its stage index.
            return session.listChapters[session.stage].Hands[session.level];
        }

        private static string ResultTitle()
        {
            // The result counts as open only when its processing is registered and its popup panel
            // is active.
            Assert.True(Toolbox.Contains<ProcessingPopupResult>());
            Assert.True(GameObject.Find("[UI]/MasterCanvas/ResizebleCanvas/UIE - Result/Popup").activeInHierarchy);
            return GameObject.Find("[UI]/MasterCanvas/ResizebleCanvas/UIE - Result/Popup/PanelBG/Title/label").GetComponent<TextMeshProUGUI>().text;
        }

        [Fact]
        public void ACardARankAboveOrBelowIsTakenAndAnyOtherRefused()
        {
            Play();
            // Step 1 looks for a card one rank above the waste and step -1 for one below; the
            // king-ace wrap is left to the next test.
            foreach (int step in new[] { 1, -1 })
            {
                // A fitting card and a card that does not adjoin must both be face up at once, so
                // a refused tap can be tried before the accepted one.
                Seek(() => FaceUp(c => Rank(c) == Rank(Waste) + step) >= 0 && FaceUp(c => !Adjoin(c, Waste)) >= 0);
                int card = FaceUp(c => Rank(c) == Rank(Waste) + step), other = FaceUp(c => !Adjoin(c, Waste));
                string taken = Card(card), before = Card(other), waste = Waste;
                Tap(other);
                // A refused tap leaves both the tapped card and the waste as they were.
                Assert.Equal((before, waste), (Card(other), Waste));
                Tap(card);
                // A taken card leaves the board and becomes the waste card.
                Assert.Equal((null, taken), (Card(card), Waste));
            }
        }

        [Fact]
        public void KingAndAceAdjoinBothWays()
        {
            Play();
            foreach (string pair in new[] { "KA", "AK" })
            {
                // For "KA" the waste is a king and an ace is sought on the board; for "AK" it is
                // the reverse.
                Seek(() => Waste[0] == pair[0] && FaceUp(c => c[0] == pair[1]) >= 0);
                int card = FaceUp(c => c[0] == pair[1]);
                string taken = Card(card);
                Tap(card);
                Assert.Equal((null, taken), (Card(card), Waste));
            }
        }

        [Fact]
        public void AStockTurnFinishesTheComboWithItsLength()
        {
            Play();
            int combo = 0;
            // TakeAll runs inside the check, so each check plays that deal's takes. combo keeps
            // the count from the last check, the one that found a run of two or more.
            Seek(() => (combo = TakeAll()) >= 2);
            int score = _deck.undo_previous_score;
            _signals.Got.Clear();
            _game.Click("stock");
            // The stock turn sends exactly one StateChange, naming ComboFinish with the run's
            // length as its Value.
            var combos = _signals.Got.Where(s => s.tag == Tag.StateChange).ToList();
            Assert.Single(combos);
            Assert.Equal(("ComboFinish", combo), (combos[0].Name, combos[0].Value));
            // The combo's last card scored 100 times its place in the combo.
            Assert.Equal(100 * combo, _deck.undo_previous_score - score);
        }

        [Fact]
        public void AWonHandWritesTheHandAndOpensTheResult()
        {
            Play();
            // Ten or more stock cards left make CardsSaved and the spared-card bonus show clearly
            // in the numbers.
            Seek(() => Adjoining() >= 0 && Stock >= 10);
            int combo = TakeAll();
            int stock = Stock;
            // Removes the face-down cards, as the lock pick test shows, so every card left is face
            // up. Each of those is then cut with the sword, which adds nothing to the score.
            _deck.Destroy_n_casual_cards(28);
            foreach (int i in Left())
            {
                Booster(0);
                Tap(i);
            }

            var hand = Hand();
            Assert.True(_deck.game_end);
            Assert.False(_deck.player_can_move);
            // Only the combo scores, 100 for its first take, 200 for its second and so on. A run
            // of 3 gives 100*3*4/2 = 600. A cleared board gets three stars and a perfect hand, and
            // the untouched stock counts as saved.
            Assert.Equal((100 * combo * (combo + 1) / 2, 3, true, combo, 0, stock), (hand.Score, hand.Stars, hand.isPerfect, hand.ComboBest, hand.CardsLeft, hand.CardsSaved));
            // The total adds score_for_each_deck_card_spared once for each saved card.
            Assert.Equal(hand.Score + stock * _deck.score_for_each_deck_card_spared, hand.ScoreTotal);
            Assert.Equal("Hand 1 Complete", ResultTitle());
        }

        [Fact]
        public void ALostHandWritesTheHandAndOpensTheResult()
        {
            Play();
            while (!_deck.game_end && Stock > 0) _game.Click("stock");
            // No card was taken while the stock was turned out, so the hand's only run is the one
            // TakeAll makes now.
            int combo = TakeAll();

            var hand = Hand();
            Assert.True(_deck.game_end);
            // A lost hand scores its combo the same way, but gets no stars, counts the cards still
            // on the board and saves none.
            Assert.Equal((100 * combo * (combo + 1) / 2, 0, false, combo, 28 - combo, 0), (hand.Score, hand.Stars, hand.isPerfect, hand.ComboBest, hand.CardsLeft, hand.CardsSaved));
            // With the stock used up there is no spared-card bonus.
            Assert.Equal(hand.Score, hand.ScoreTotal);
            Assert.Equal("Hand 1 Fail", ResultTitle());
        }

        [Fact]
        public void TheSwordRemovesATappedFaceUpCard()
        {
            Play();
            // Seek only turns the stock here, so the board keeps its dealt face-down cards, card 0
            // among them.
            Seek(() => FaceUp().Any(i => !Adjoin(Card(i), Waste)));
            int card = FaceUp().First(i => !Adjoin(Card(i), Waste));
            string waste = Waste;
            Booster(0);
            Assert.Equal(Deck.bonus_type.destroy_one, _deck.current_bonus_selected);
            _signals.Got.Clear();

            // Tapping face-down card 0 with the sword selected leaves the card in place, and the
            // sword still works on the next tap.
            Tap(0);
            Assert.Equal("##", Card(0));
            Tap(card);
            Assert.Null(Card(card));
            // The sword takes the card without touching the waste, and the selection goes back to
            // none.
            Assert.Equal(waste, Waste);
            Assert.Equal(Deck.bonus_type.none, _deck.current_bonus_selected);
            // The removal is reported first, then the end of the sword cursor, in that order.
            Assert.Equal(new[] { (Tag.DestroyCard, "destroy_one"), (Tag.StateEnd, "CursorSword") },
                _signals.Got.Where(s => s.tag == Tag.DestroyCard || s.tag == Tag.StateEnd).Select(s => (s.tag, s.Name)));
        }

        [Fact]
        public void TheLockPickRemovesFaceDownCardsAndUncoversWhatTheyCovered()
        {
            Play();
            List<int> up;
            // Each try removes 12 face-down cards and keeps the deal only if a card that was face
            // down before is now face up; otherwise it deals again, up to 30 times.
            for (int deal = 0; ; deal++)
            {
                var before = Enumerable.Range(0, 28).Select(Card).ToList();
                up = FaceUp();
                _deck.Destroy_n_casual_cards(12);
                if (FaceUp().Any(i => before[i] == "##")) break;
                Assert.True(deal < 30, "no deal uncovered a card");
                Redeal();
            }
            // 28 dealt minus 12 removed leaves 16, and none of the cards that were already face up
            // was removed.
            Assert.Equal(16, Left().Count);
            Assert.All(up, i => Assert.NotNull(Card(i)));
            // Each remaining card is face up exactly when every card over it is gone. Bottom-row
            // cards have nothing over them, so they must be face up.
            Assert.All(Left(), i => Assert.Equal(Over(i).All(j => Card(j) == null), Card(i) != "##"));

            up = FaceUp();
            // Asking for 28 when fewer cards are face down removes only those, so the face-up set
            // is left untouched. The hand is not over while cards remain on the board.
            _deck.Destroy_n_casual_cards(28);
            Assert.Equal(up, Left());
            Assert.False(_deck.game_end);
        }

        [Fact]
        public void TheShuffleDealsTheBoardsCardsAnew()
        {
            Play();
            _deck.Destroy_n_casual_cards(28);
            var places = Left();
            var cards = places.Select(Card).ToList();
            // A shuffle can give back the same order, so it is pressed again, up to five times,
            // until the order differs.
            for (int i = 0; i < 5 && places.Select(Card).SequenceEqual(cards); i++) Booster(2);

            // The shuffled cards stay in the same places and all face up. Only the labels move,
            // and the multiset of labels is unchanged.
            Assert.Equal(places, FaceUp());
            Assert.NotEqual(cards, places.Select(Card));
            Assert.Equal(cards.OrderBy(c => c), places.Select(Card).OrderBy(c => c));
        }

        [Fact]
        public void UndoTakesBackTheLastMoveAndItsScore()
        {
            Play();
            Seek(() => Adjoining() >= 0);
            // interactable shows whether the undo button currently offers a move to undo.
            var undo = _deck.transform.Find("undo").GetComponent<Button>();
            int card = Adjoining();
            string taken = Card(card), waste = Waste;
            int stock = Stock;
            Tap(card);
            Assert.True(undo.interactable);

            _game.Click("undo");
            // Undo returns the card and the old waste card and then disables the button, so only
            // one move can be undone.
            Assert.Equal((taken, waste, false), (Card(card), Waste, undo.interactable));
            Tap(card);
            _game.Click("stock");
            // A score or combo left from the undone take would have made the second take score more.
            Assert.Equal(100, _deck.undo_previous_score);
            // One ComboStart for each take, the undone take included.
            Assert.Equal(2, _signals.Got.Count(s => s.Name == "ComboStart"));

            _game.Click("undo");
            // Undoing the stock turn brings back the taken card as the waste and the stock count
            // from before the take.
            Assert.Equal((taken, stock, false), (Waste, Stock, undo.interactable));

            // An undone take leaves no best combo behind: a hand then won by the sword alone shows none.
            Redeal();
            // A fresh deal for the second check. Its lone take is undone, then the board is
            // cleared by removing the face-down cards and cutting the rest with the sword.
            Seek(() => Adjoining() >= 0);
            Tap(Adjoining());
            _game.Click("undo");
            _deck.Destroy_n_casual_cards(28);
            foreach (int i in Left())
            {
                Booster(0);
                Tap(i);
            }
            // The hand ends with no score and a best combo of zero.
            Assert.Equal((true, 0, 0), (_deck.game_end, Hand().Score, Hand().ComboBest));
        }
    }
}
