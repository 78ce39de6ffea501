/*
 * Drives the end-of-hand result popup. It finds its UI objects by scene path once, at
 * construction. On a "PopupRecordON" UI change it fills the popup from the session data, shows it,
 * and asks other handlers to hide the game field, end the level and save. UpdateView decides
 * whether the hand is won or failed, stores that on the hand, fills the chapter's per-hand table,
 * and spawns a star animation whose Animator is kept in _anim. The Retry and Next buttons play
 * that animator's close state. After a short delay they either restart the same stage and level or
 * report the level complete, and then hide the popup with "PopupRecordOFF".
 */
using UnityEngine;
using UnityEngine.UI;
using NORVOTEC.UIActors.Solitaire;
using TMPro;
using QuickEngine;
using NORVOTEC.Data;
using NORVOTEC.Solitaire.Data;
using NORVOTEC.Signals;
using System;
using NORVOTEC.Princess.Data;

namespace NORVOTEC.Princess
{
	public class ProcessingPopupResult : ProcessingBase,
		IReceive<SignalUIChange>
	{
		Transform _uiPopupsLayer;
		Transform _uiPopupPanel;
		Transform _uiStarsAnimPanel;
		Transform _uiButtonsPanel;
		/// <summary>
		/// Component on the popup panel. Its dataPopupResult holds the text fields, the ten result
		/// rows, and the mark and star prefabs that UpdateView fills.
		/// </summary>
		UIActorPopupResult _uiPopupResult;

		Button _btnNext;
		Button _btnRetry;

		TextMeshProUGUI _labelBtnNext;
		TextMeshProUGUI _labelBtnRetry;

		Unitycoding.UIWidgets.Tooltip _tooltip;

		TextMeshProUGUI _uiTitle;

		/// <summary>
		/// Animator of the star animation object created by the latest UpdateView. OnRetry and
		/// OnNext use it, so they only work after the popup has been shown at least once.
		/// </summary>
		Animator _anim;

		public ProcessingPopupResult() : base()
		{
			Debug.Log("ProcessingPopupResult :ProcessingStoryTale");
			//---------------------------------------------------
			SetupUI();
			//---------------------------------------------------
		}

		/// <summary>
		/// Looks up each object by its full scene path and wires the two buttons. The buttons and
		/// their panel start hidden and are only revealed by UpdateView and OnAnimEnd.
		/// </summary>
		void SetupUI()
		{
			Debug.Log("ProcessingPopupResult :SetupUI");
			//----------------------------------
			var path = "[UI]/MasterCanvas/ResizebleCanvas/UIE - Result/Popup/PanelBG/";
			//---------------------------------------------------------

			//---------------------------------------------------------
			_tooltip = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/Tooltip").GetComponent<Unitycoding.UIWidgets.Tooltip>();

			_uiPopupsLayer = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - Result/");
			_uiPopupPanel = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - Result/Popup");
			_uiStarsAnimPanel = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - Result/Popup/StarsAnim");
			_uiButtonsPanel = ProcessingScene.Default.Get(path + "Buttons");
			_uiPopupResult = _uiPopupPanel.GetComponent<UIActorPopupResult>();

			//-----------------------------------------------------------
			_uiTitle = ProcessingScene.Default.Get(path + "Title/label").GetComponent<TextMeshProUGUI>();

			_btnRetry = ProcessingScene.Default.Get(path + "Buttons/ButtonRetry").GetComponent<Button>();
			_btnRetry.onClick.AddListener(OnRetry);
			_labelBtnRetry = ProcessingScene.Default.Get(path + "Buttons/ButtonRetry/label").GetComponent<TextMeshProUGUI>();

			_btnNext = ProcessingScene.Default.Get(path + "Buttons/ButtonNext").GetComponent<Button>();
			_btnNext.onClick.AddListener(OnNext);
			_labelBtnNext = ProcessingScene.Default.Get(path + "Buttons/ButtonNext/label").GetComponent<TextMeshProUGUI>();

			//-----------------------------------------------------
			_uiButtonsPanel.gameObject.SetActive(false);
			_btnRetry.gameObject.SetActive(false);
			_btnNext.gameObject.SetActive(false);
			//-----------------------------------------------------
		}

		//-----------------------------------------------------------------------

		void OnRetry()
		{
			Debug.Log("ProcessingPopupResult :OnRetry");
			//---------------------

			_anim.SetTrigger("isShow");
			// Plays the close state directly. The follow-up work is delayed by 0.65 seconds below,
			// so the close animation can run before the stars are cleared.
			_anim.Play("Base Layer.Close");
			//---------------------
			_btnRetry.gameObject.SetActive(false);
			// Hiding both buttons here keeps a second tap from scheduling another delayed restart
			// while the close animation runs.
			_btnNext.gameObject.SetActive(false);
			//---------------------

			Timer.Add(0.65f, OnRetryLevel);

			//--------------- SFX ---------------
			ProcessingSignals.Send(new SignalSoundFX()
			{
				tag = SignalSoundFX.Tag.PlaySFX,
				Name = "ButtonTap"
			});
			//---------------
		}

		/// <summary>
		/// Runs after the retry delay. It removes the star animation, restarts the stage and level
		/// read from the session, then hides the popup.
		/// </summary>
		void OnRetryLevel()
		{
			Debug.Log("ProcessingPopupResult :OnRetryLevel");
			//--------------------------------

			ClearChilds(_uiStarsAnimPanel);

			//-------------------

			var dataSession = Toolbox.Get<DataGameSession>();

			var stage = dataSession.stage;
			var level = dataSession.level;

			//-----------------------------------
			//Processing.State:StateStart

			Debug.Log("ProcessingPopupResult :Send SignalLevelManager StateStart");

			// StateStart with the current stage and level replays the hand that just ended rather
			// than moving on.
			ProcessingSignals.Send(new SignalLevelManager()
			{
				tag = Tag.StateStart,
				Stage = stage,
				Level = level
			});

			ProcessingSignals.Send(new SignalUIChange()
			{
				tag = Tag.StateChange,
				Name = "PopupRecordOFF"
			});
		}

		void OnNext()
		{
			Debug.Log("ProcessingPopupResult :OnNext");
			//------------------------------

			_anim.SetTrigger("isShow");
			_anim.Play("Base Layer.Close");
			//---------------------
			_btnRetry.gameObject.SetActive(false);
			_btnNext.gameObject.SetActive(false);
			//---------------------

			Timer.Add(0.65f, OnNextLevel);

			//--------------- SFX ---------------
			ProcessingSignals.Send(new SignalSoundFX()
			{
				tag = SignalSoundFX.Tag.PlaySFX,
				Name = "ButtonTap"
			});
			//---------------
		}

		/// <summary>
		/// Runs after the next delay. Unlike OnRetryLevel it picks no level itself; it sends
		/// "LevelComplete" and leaves what follows to the receivers of that signal.
		/// </summary>
		void OnNextLevel()
		{
			Debug.Log("ProcessingPopupResult :OnNextLevel");
			//--------------------------------

			ClearChilds(_uiStarsAnimPanel);

			//----------------
			ProcessingSignals.Send(new SignalStoryTale()
			{
				tag = Tag.StateChange,
				Name = "LevelComplete"
			});

			ProcessingSignals.Send(new SignalUIChange()
			{
				tag = Tag.StateChange,
				Name = "PopupRecordOFF"
			});
		}

		/// <summary>
		/// Handles only StateChange. "PopupRecordON" builds and shows the popup, "PopupRecordOFF"
		/// hides it, and any other name or tag is ignored.
		/// </summary>
		public void HandleSignal(SignalUIChange arg)
		{
			switch (arg.tag)
			{
				case Tag.StateChange:
					{
						if (arg.Name == "PopupRecordON")
						{
							_tooltip.Close();
							// UpdateView runs before the layer is shown, so the popup appears with
							// this hand's data rather than the previous hand's.
							UpdateView();

							_uiPopupsLayer.gameObject.SetActive(true);
							_uiPopupPanel.gameObject.SetActive(true);

							//-----------------------

							ProcessingSignals.Send(new SignalUIChange()
							{
								tag = Tag.StateEnd,
								Name = "GameFieldOFF"
							});

							//--------------------------------------
							Debug.Log("ProcessingPopupResult :Send SignalLevelManager StateEnd");

							// Once the popup is filled, it asks for the game field to close, then
							// for the level manager to end the level, then for a save.
							// ProcessingStoreData.SaveData handles the StateSaveData request.
							ProcessingSignals.Send(new SignalLevelManager()
							{
								tag = Tag.StateEnd,
							});

							//---------------------

							ProcessingSignals.Send(new SignalUIChange()
							{
								tag = Tag.StateSaveData
							});
						}
						else if (arg.Name == "PopupRecordOFF")
						{
							_uiPopupsLayer.gameObject.SetActive(false);
							_uiPopupPanel.gameObject.SetActive(false);
						}
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Builds the whole popup for the session's current stage and level. It decides win or
		/// fail, writes isWin on that hand, fills the score lines and the chapter table, and spawns
		/// the star animation chosen by the star count.
		/// </summary>
		void UpdateView()
		{
			Debug.Log("ProcessingPopupResult :UpdateView");
			//----------------------
			UpdateLocalization();
			_uiButtonsPanel.gameObject.SetActive(false);
			_btnRetry.gameObject.SetActive(false);
			_btnNext.gameObject.SetActive(false);

			//------------

			var dataSession = Toolbox.Get<DataGameSession>();
			var dataPopupResult = _uiPopupResult.dataPopupResult;

			var stage = dataSession.stage;
			var level = dataSession.level;

			Debug.Log($"stage:{stage} level:{level}");

			//-------------------------------
			//Pickable Items logic

			var click_PickableItem = Toolbox.Get<DataGameSession>().currentPickableItem;
			// The item the level asks for comes from the location data, while click_PickableItem
			// is the one the player actually picked during the hand.
			var lvl_PickableItem = Toolbox.Get<DataGameLocations>()
				.dataLocations[stage].location.boards_preferences[level].pickableObject;

			//-------------------------------

			var locale = ProcessingLocalization.Default;

			//------------------
			//get quad count in current stage
			var maxLevelsCount = dataSession.listChapters[stage].Hands.Count - 1;
			//-------------------
			//get result stats from current dataHand
			var dataHand = dataSession.listChapters[stage].Hands[level];
			//---------------------
			var isComplete = true;
			// stars starts as the hand's own star count and may be forced to zero below. It later
			// picks the result animation prefab and decides whether Next is offered.
			var stars = dataHand.Stars;

			//----Pickable Items

			var itemKey = "item_" + Enum.GetName(typeof(ItemType), lvl_PickableItem);
			locale.GetLocalStringByName(itemKey);

			// A level with no required item shows the "goals_00_00" text instead of an item name.
			if (lvl_PickableItem == ItemType.none)
			{
				dataPopupResult.valuePickableItem.text = locale.GetLocalStringByName("goals_00_00");
			}
			else
			{
				dataPopupResult.valuePickableItem.text = locale.GetLocalStringByName(itemKey);
			}

			Debug.Log($"lP: {itemKey}");

			// The hand fails whenever the level requires an item and the player picked a different
			// one, whatever the score. For example, a hand with 3 stars but the wrong item ends
			// with stars 0, the Fail title and no Next button.
			if (lvl_PickableItem != ItemType.none && lvl_PickableItem != click_PickableItem)
			{
				isComplete = false;
				stars = 0;
			}
			Debug.Log($"cP: {Enum.GetName(typeof(ItemType), click_PickableItem)}");
			//---------------------

			if (stars > 0 & isComplete)
			{
				// A win needs at least one star and a passed item check. The title shows the level
				// one-based, so level 0 reads "Hand 1".
				_uiTitle.text = $"Hand {level + 1} Complete";

				_btnRetry.gameObject.SetActive(true);
				_btnNext.gameObject.SetActive(true);

				Color goldColor;
				ColorUtility.TryParseHtmlString("#F7C52C", out goldColor);
				dataPopupResult.valuePickableItem.color = goldColor;
				dataPopupResult.valuePickableItem.fontStyle = FontStyles.Bold;

				Debug.Log($"<color=green>WARNING: </color> !!! dataHand.isWin {dataHand.isWin} !!!");
				dataHand.isWin = true;
			}
			else
			{
				_uiTitle.text = $"Hand {level + 1} Fail";

				_btnRetry.gameObject.SetActive(true);
				_btnNext.gameObject.SetActive(false);

				dataPopupResult.valuePickableItem.fontStyle = FontStyles.Bold | FontStyles.Strikethrough;
				dataPopupResult.valuePickableItem.color = Color.gray;

				Debug.Log($"<color=red>WARNING: </color> !!! dataHand.isWin {dataHand.isWin} !!!");
				dataHand.isWin = false;
			}
			// Stores the hand with its new isWin back at its index. The table loop below rereads
			// every hand from the list, so it sees the updated result.
			dataSession.listChapters[stage].Hands[level] = dataHand;
			//-------------

			dataPopupResult.titleScore.text = "Score";
			dataPopupResult.valueScore.text = $"{dataHand.Score}";

			dataPopupResult.titleMultiplier.text = "Multiplier";
			dataPopupResult.valueMultiplier.text =
				$"{dataHand.ComboBestMultiplier} <size=40>(best combo: {dataHand.ComboBest})</size>";

			dataPopupResult.titleBonus.text = "Bonus";
			// The bonus is the number of unused cards times the deck's per-card score. With 4
			// cards saved and 50 per card, it shows 200.
			dataPopupResult.valueBonus.text =
				$"{dataHand.CardsSaved * Deck.this_deck.score_for_each_deck_card_spared} <size=40>(unused cards: {dataHand.CardsSaved})</size>";

			dataPopupResult.titleScoreResult.text = "Total Score";
			dataPopupResult.valueScoreScore.text = $"{dataHand.ScoreTotal}<size=40></size>";

			var scoreTotal = 0;

			// The table always has ten rows, so resultRow needs at least ten entries. Row i stands
			// for hand i and is labelled i + 1.
			for (var i = 0; i < 10; i++)
			{
				var resultRow = _uiPopupResult.dataPopupResult.resultRow[i];

				resultRow.title.text = (i + 1).ToString();

				// maxLevelsCount is the last valid hand index, e.g. 6 for a chapter with 7 hands.
				// Rows 7 to 9 (labels 8 to 10) are then grayed out with no marks, and the hand
				// list is never read past its end.
				if (i > maxLevelsCount)
				{
					resultRow.title.color = Color.gray;

					resultRow.perfect.gameObject.SetActive(false);
					resultRow.stars.gameObject.SetActive(false);

					continue;
				}

				// dataHand is reused for each row. After the loop, stars, not dataHand, still
				// holds the current hand's result for the animation.
				dataHand = dataSession.listChapters[stage].Hands[i];

				var isWin = dataHand.isWin;
				var isPerfect = dataHand.isPerfect;
				var Stars = dataHand.Stars;
				var ComboBest = dataHand.ComboBest;

				var logColor = "red";
				if (isWin) logColor = "green";
				Debug.Log($"Stage:{stage} level:{i} <color={logColor}>isWin:{isWin}</color> isPerfect:{isPerfect} Stars:{Stars} ComboBest:{ComboBest}");

				// The chapter score adds every existing hand, including hands after the current
				// level that are shown grayed, because this sum runs before the i > level check.
				scoreTotal += dataHand.ScoreTotal;

				if (i > level)
				{
					resultRow.title.color = Color.gray;

					resultRow.perfect.gameObject.SetActive(false);
					resultRow.stars.gameObject.SetActive(false);

					continue;
				}

				Color titleColor;
				ColorUtility.TryParseHtmlString("#F8EFBF", out titleColor);
				resultRow.title.color = titleColor;

				resultRow.perfect.gameObject.SetActive(true);
				resultRow.stars.gameObject.SetActive(true);

				//-------------------

				ClearChilds(resultRow.perfect.transform);

				if (isPerfect)
				{
					UnityEngine.Object.Instantiate(_uiPopupResult.dataPopupResult.prefabMarkV, resultRow.perfect.transform);
				}
				else
				{
					UnityEngine.Object.Instantiate(_uiPopupResult.dataPopupResult.prefabMarkX, resultRow.perfect.transform);
				}

				//-------------------

				ClearChilds(resultRow.stars.transform);

				// Star counts 0 to 3 each get a prefab, with 0 showing the cross mark. Any other
				// value leaves the cell empty.
				switch (Stars)
				{
					case 0:
						UnityEngine.Object.Instantiate(_uiPopupResult.dataPopupResult.prefabMarkX, resultRow.stars.transform);
						break;

					case 1:
						UnityEngine.Object.Instantiate(_uiPopupResult.dataPopupResult.prefabStar1, resultRow.stars.transform);
						break;

					case 2:
						UnityEngine.Object.Instantiate(_uiPopupResult.dataPopupResult.prefabStar2, resultRow.stars.transform);
						break;

					case 3:
						UnityEngine.Object.Instantiate(_uiPopupResult.dataPopupResult.prefabStar3, resultRow.stars.transform);
						break;

					default:
						break;
				}
			}

			dataPopupResult.titleScoreChapter.text = "Chapter Score";
			dataPopupResult.valueScoreChapter.text = $"{scoreTotal}";

			//---------------
			ClearChilds(_uiStarsAnimPanel);
			// resultPrefab is indexed by the final star count, so it needs an entry for every
			// count from 0 (fail) up. For example, 3 stars picks resultPrefab[3].
			var pref = dataSession.resultPrefab[stars];
			GameObject go = UnityEngine.Object.Instantiate(pref, _uiStarsAnimPanel);

			_anim = go.GetComponent<Animator>();
			_anim.SetTrigger("isShow");

			var dataHackResultAnim = go.GetComponent<DataHackResultAnim>();

			dataHackResultAnim.label.text = locale.GetLocalStringByName(dataHackResultAnim.locString);

			var canvas = go.GetComponent<Canvas>();

			if (canvas != null)
			{
				// Overriding sorting with order 15 on the "UI" sorting layer draws the spawned
				// animation above canvases on that layer with a lower order.
				canvas.overrideSorting = true;
				canvas.sortingLayerName = "UI";
				canvas.sortingOrder = 15;
			}

			// After half a second OnAnimEnd reveals the buttons, using the final stars value
			// captured by the lambda.
			Timer.Add(0.5f, () => OnAnimEnd(stars));

		}

		/// <summary>
		/// Shows the buttons panel once the star animation has started. Retry is always offered and
		/// Next only when stars is above zero, which matches the win rule because a failed item
		/// check sets stars to 0.
		/// </summary>
		void OnAnimEnd(int stars)
		{
			Debug.Log($"ProcessingPopupResult OnAnimEnd {stars}");
			//---------------------
			_btnRetry.gameObject.SetActive(true);
			if (stars > 0)
			{
				_btnNext.gameObject.SetActive(true);
			}
			else
			{
				_btnNext.gameObject.SetActive(false);
			}
			_uiButtonsPanel.gameObject.SetActive(true);
		}

		/// <summary>
		/// Refreshes the two button labels from the current language. UpdateView calls it on each
		/// showing, so a language change takes effect the next time the popup opens.
		/// </summary>
		public void UpdateLocalization()
		{
			var locale = ProcessingLocalization.Default;

			//-------------
			_labelBtnNext.text = locale.GetLocalStringByName("next");
			_labelBtnRetry.text = locale.GetLocalStringByName("retry");
		}

		//----------------
		void ClearChilds(Transform target)
		{
			// Unity defers Destroy to the end of the frame, so the children can be removed while
			// iterating the transform, but they still exist for the rest of this frame.
			foreach (Transform item in target)
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
		}
	}
}
