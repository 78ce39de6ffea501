using System.Collections.Generic;
using NORVOTEC;
using NORVOTEC.Data;
using NORVOTEC.Data.Solitaire;
using NORVOTEC.Princess;
using NORVOTEC.Signals;
using NORVOTEC.Solitaire.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One hand of three-peaks solitaire: 28 board cards under board (rows of 3, 6, 9 and 10), the
/// stock and the waste. A face-up board card one rank above or below the waste card (king and ace
/// adjoin) can be taken; the hand is won when the board is empty and lost when the stock is empty
/// and no board card can be taken.
///
/// Score: each taken card adds ScoreForEachCard × the combo's length (the combo's multiplier is its
/// length); ScoreTotal adds score_for_each_deck_card_spared for each stock card left.
/// Stars: 0 when lost; when won, 1, plus 1 with at least StarsStockFew stock cards left, plus 1 more
/// with at least StarsStockMany left.
/// </summary>
public class Deck : MonoBehaviour
{
    public enum bonus_type { none, destroy_one }
    public enum last_move { none, card, stock }

    #region Fields

    public static Deck this_deck;

    public Transform board;
    public int deck_card_left = 20;
    public bool game_end;
    public bool player_can_move = true;
    public bonus_type current_bonus_selected = bonus_type.none;
    public int undo_previous_score;
    public last_move current_last_move = last_move.none;
    public int destroy_some_card_quantity = 3;
    public int score_for_each_deck_card_spared = 100;

    private const int BoardCards = 28;
    private const int ScoreForEachCard = 100;
    private const int StarsStockFew = 5;
    private const int StarsStockMany = 10;
    private static readonly string[] Ranks = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
    private static readonly string[] Suits = { "S", "H", "D", "C" };

    // Board card i is covered by _coveredBy[i] (two higher indices), or by nothing on the bottom row.
    private int[][] _coveredBy;
    private int[] _boardCode;                 // card code per board slot: rank = code % 13, suit = code / 13
    private bool[] _removed;
    private GameObject[] _cardObjects;
    private TextMeshProUGUI[] _cardLabels;
    private readonly List<int> _stock = new List<int>();   // top is the last
    private readonly List<int> _waste = new List<int>();   // top is the last

    private TextMeshProUGUI _stockLabel;
    private TextMeshProUGUI _wasteLabel;
    private Button _undoButton;

    private int _score;
    private int _combo;
    private int _comboBest;
    private int _undoCombo;
    private int _undoComboBest;
    private int _undoCard = -1;
    private bool _undoUsed;
    private int _pickableCard = -1;
    private ItemType _pickableItem = ItemType.none;

    #endregion

    #region Setup

    public void Init()
    {
        Debug.Log("Deck :Init");
        this_deck = this;

        BuildLayout();

        var pack = new List<int>();
        for (int i = 0; i < 52; i++) pack.Add(i);
        Shuffle(pack);

        _boardCode = new int[BoardCards];
        _removed = new bool[BoardCards];
        for (int i = 0; i < BoardCards; i++) _boardCode[i] = pack[i];

        _stock.Clear();
        _waste.Clear();
        int stockCount = Mathf.Clamp(deck_card_left, 0, 52 - BoardCards - 1);
        for (int i = 0; i < stockCount; i++) _stock.Add(pack[BoardCards + i]);
        _waste.Add(pack[BoardCards + stockCount]);

        _score = 0;
        _combo = 0;
        _comboBest = 0;
        _undoCombo = 0;
        _undoCard = -1;
        _undoUsed = false;
        undo_previous_score = 0;
        current_last_move = last_move.none;
        current_bonus_selected = bonus_type.none;
        game_end = false;
        player_can_move = true;

        // The level's pickable item lies under one random board card.
        var session = Toolbox.Get<DataGameSession>();
        _pickableItem = Toolbox.Get<DataGameLocations>()
            .dataLocations[session.stage].location.boards_preferences[session.level].pickableObject;
        _pickableCard = _pickableItem == ItemType.none ? -1 : Random.Range(0, BoardCards);

        MakeObjects();
        Update_undo_button(false);
        Refresh();

        ProcessingSignals.Send(new SignalUIChange { tag = Tag.StateUpdate, Name = "GameFieldBOOSTERS" });
    }

    /// <summary>
    /// Rows 0..3 hold 3, 6, 9 and 10 cards (indices 0-2, 3-8, 9-17, 18-27); each card above the
    /// bottom row is covered by the two cards next to it on the row below.
    /// </summary>
    private void BuildLayout()
    {
        _coveredBy = new int[BoardCards][];
        for (int j = 0; j < 3; j++) _coveredBy[j] = new[] { 3 + 2 * j, 4 + 2 * j };
        for (int j = 0; j < 6; j++) _coveredBy[3 + j] = new[] { 9 + (j / 2) * 3 + j % 2, 10 + (j / 2) * 3 + j % 2 };
        for (int j = 0; j < 9; j++) _coveredBy[9 + j] = new[] { 18 + j, 19 + j };
    }

    private void MakeObjects()
    {
        // A new deal replaces the objects of the last one.
        if (_cardObjects != null)
        {
            foreach (var card in _cardObjects) Destroy(card);
            Destroy(_stockLabel.transform.parent.gameObject);
            Destroy(_wasteLabel.transform.parent.gameObject);
            Destroy(_undoButton.gameObject);
        }

        _cardObjects = new GameObject[BoardCards];
        _cardLabels = new TextMeshProUGUI[BoardCards];
        for (int i = 0; i < BoardCards; i++)
        {
            int idx = i;
            var button = MakeButton($"card_{i:00}", board, out _cardLabels[i]);
            button.onClick.AddListener(() => OnCardTap(idx));
            _cardObjects[i] = button.gameObject;
        }

        MakeButton("stock", transform, out _stockLabel).onClick.AddListener(OnStockTap);
        MakeButton("waste", transform, out _wasteLabel);
        _undoButton = MakeButton("undo", transform, out var undoLabel);
        _undoButton.onClick.AddListener(OnUndoTap);
        undoLabel.text = "undo";
    }

    private static Button MakeButton(string name, Transform parent, out TextMeshProUGUI label)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        var button = go.AddComponent<Button>();
        var labelObject = new GameObject("label");
        labelObject.transform.SetParent(go.transform, false);
        label = labelObject.AddComponent<TextMeshProUGUI>();
        return button;
    }

    #endregion

    #region Taps

    private void OnCardTap(int i)
    {
        if (game_end || !player_can_move || !IsFaceUp(i)) return;

        if (current_bonus_selected == bonus_type.destroy_one)
        {
            Debug.Log($"Deck :OnCardTap sword card_{i:00}");
            current_bonus_selected = bonus_type.none;
            RemoveCard(i);
            Refresh();
            ProcessingSignals.Send(new SignalUIChange { tag = Tag.DestroyCard, Name = "destroy_one" });
            ProcessingSignals.Send(new SignalUIChange { tag = Tag.StateEnd, Name = "CursorSword" });
            CheckEnd();
            return;
        }

        if (!Adjoins(_boardCode[i], _waste[_waste.Count - 1])) return;

        undo_previous_score = _score;
        _undoCombo = _combo;
        _undoComboBest = _comboBest;
        _undoCard = i;
        current_last_move = last_move.card;

        _waste.Add(_boardCode[i]);
        _combo++;
        if (_combo == 1) ProcessingSignals.Send(new SignalUIChange { tag = Tag.StateChange, Name = "ComboStart" });
        if (_combo > _comboBest) _comboBest = _combo;
        _score += ScoreForEachCard * _combo;
        RemoveCard(i);

        Update_undo_button(true);
        Refresh();
        CheckEnd();
    }

    private void OnStockTap()
    {
        if (game_end || !player_can_move || _stock.Count == 0) return;

        undo_previous_score = _score;
        current_last_move = last_move.stock;

        _waste.Add(_stock[_stock.Count - 1]);
        _stock.RemoveAt(_stock.Count - 1);
        FinishCombo();

        Update_undo_button(true);
        Refresh();
        CheckEnd();
    }

    /// <summary>
    /// Takes back the last move. A finished combo stays finished: undoing a stock turn does not
    /// bring the combo back, since its ComboFinish has already been sent.
    /// </summary>
    private void OnUndoTap()
    {
        if (game_end || !player_can_move) return;

        switch (current_last_move)
        {
            case last_move.card:
                _waste.RemoveAt(_waste.Count - 1);
                _removed[_undoCard] = false;
                _combo = _undoCombo;
                _comboBest = _undoComboBest;
                break;
            case last_move.stock:
                _stock.Add(_waste[_waste.Count - 1]);
                _waste.RemoveAt(_waste.Count - 1);
                break;
            default:
                return;
        }

        Debug.Log($"Deck :OnUndoTap {current_last_move}");
        _score = undo_previous_score;
        _undoUsed = true;
        current_last_move = last_move.none;
        Update_undo_button(false);
        Refresh();
    }

    #endregion

    #region Boosters

    public void Update_undo_button(bool value)
    {
        if (_undoButton != null) _undoButton.interactable = value;
    }

    /// <summary>
    /// Removes n random face-down board cards (fewer if fewer are left).
    /// </summary>
    public void Destroy_n_casual_cards(int n)
    {
        Debug.Log($"Deck :Destroy_n_casual_cards {n}");
        var faceDown = new List<int>();
        for (int i = 0; i < BoardCards; i++)
        {
            if (!_removed[i] && !IsFaceUp(i)) faceDown.Add(i);
        }

        Shuffle(faceDown);
        for (int i = 0; i < n && i < faceDown.Count; i++) RemoveCard(faceDown[i]);

        Refresh();
        CheckEnd();
    }

    /// <summary>
    /// Deals the values of the cards left on the board among their places anew.
    /// </summary>
    public void Bonus_Shuffle()
    {
        Debug.Log("Deck :Bonus_Shuffle");
        var places = new List<int>();
        var codes = new List<int>();
        for (int i = 0; i < BoardCards; i++)
        {
            if (_removed[i]) continue;
            places.Add(i);
            codes.Add(_boardCode[i]);
        }

        Shuffle(codes);
        for (int i = 0; i < places.Count; i++) _boardCode[places[i]] = codes[i];

        Refresh();
        CheckEnd();
    }

    #endregion

    #region Rules

    private bool IsFaceUp(int i)
    {
        if (_removed[i]) return false;
        return _coveredBy[i] == null || (_removed[_coveredBy[i][0]] && _removed[_coveredBy[i][1]]);
    }

    private static bool Adjoins(int a, int b)
    {
        int d = (a % 13 - b % 13 + 13) % 13;
        return d == 1 || d == 12;
    }

    /// <summary>
    /// Takes a card off the board; the card with the pickable item sends it, however it goes.
    /// </summary>
    private void RemoveCard(int i)
    {
        _removed[i] = true;
        if (i != _pickableCard) return;

        _pickableCard = -1;
        ProcessingSignals.Send(new SignalUIChange { tag = Tag.Pickable, Name = _pickableItem.ToString() });
    }

    private void FinishCombo()
    {
        if (_combo == 0) return;

        ProcessingSignals.Send(new SignalUIChange { tag = Tag.StateChange, Name = "ComboFinish", Value = _combo });
        _combo = 0;
    }

    private void CheckEnd()
    {
        if (game_end) return;

        int left = 0;
        bool canTake = false;
        for (int i = 0; i < BoardCards; i++)
        {
            if (_removed[i]) continue;
            left++;
            if (IsFaceUp(i) && Adjoins(_boardCode[i], _waste[_waste.Count - 1])) canTake = true;
        }

        if (left == 0) EndHand(true, 0);
        else if (_stock.Count == 0 && !canTake) EndHand(false, left);
    }

    private void EndHand(bool won, int cardsLeft)
    {
        Debug.Log($"Deck :EndHand won:{won}");
        game_end = true;
        player_can_move = false;
        FinishCombo();

        int stars = won ? 1 + (_stock.Count >= StarsStockFew ? 1 : 0) + (_stock.Count >= StarsStockMany ? 1 : 0) : 0;

        var session = Toolbox.Get<DataGameSession>();
        int stage = session.stage;
        int level = session.level;
        // DataChapter and DataHand are structs: the hand is changed on a copy and written back.
        var chapter = session.listChapters[stage];
        var hand = chapter.Hands[level];
        hand.Score = _score;
        hand.Stars = stars;
        hand.isPerfect = won && !_undoUsed;
        hand.ComboBest = _comboBest;
        hand.ComboBestMultiplier = _comboBest;
        hand.CardsLeft = cardsLeft;
        hand.CardsSaved = _stock.Count;
        hand.ScoreTotal = _score + _stock.Count * score_for_each_deck_card_spared;
        chapter.Hands[level] = hand;

        if (!Toolbox.Contains<ProcessingPopupResult>()) Toolbox.Add<ProcessingPopupResult>();
        ProcessingSignals.Send(new SignalUIChange { tag = Tag.StateChange, Name = "PopupRecordON" });
    }

    #endregion

    #region View

    private void Refresh()
    {
        for (int i = 0; i < BoardCards; i++)
        {
            _cardObjects[i].SetActive(!_removed[i]);
            _cardLabels[i].text = IsFaceUp(i) ? CardName(_boardCode[i]) : "##";
        }

        _stockLabel.text = $"stock {_stock.Count}";
        _wasteLabel.text = CardName(_waste[_waste.Count - 1]);
    }

    private static string CardName(int code)
    {
        return Ranks[code % 13] + Suits[code / 13];
    }

    private static void Shuffle(List<int> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            (list[i], list[j]) = (list[j], list[i]);
        }
    }

    #endregion
}
