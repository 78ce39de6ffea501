/*
 * Runs the chapter story shown between levels: one entry at a time appears as a personage prefab
 * and a text popup on the left or right, and the code decides when to leave the story to start a
 * level, open the next stage, or end in the lobby. All progress lives in the session's stage,
 * level and storyLine, which each step reads afresh from the Toolbox and checks against the
 * location's story_line and boards_preferences counts. StoryShowON enters through UpdateView and
 * ShowStory; the Next button, LevelComplete and StartStageEvent go through CheckStoryState. Every
 * path that starts a level sends StoryShowOFF before the level-start signal.
 */
using NORVOTEC.Global;
using NORVOTEC.Global.UI;
using NORVOTEC.LevelEditor.Functionalities;
using NORVOTEC.UIActors.Popups;
using NORVOTEC.Signals;
using NORVOTEC.Solitaire.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using NORVOTEC.Data;

namespace NORVOTEC.Princess
{
    public class ProcessingStoryTale 
        : ProcessingBase
        , IReceive<SignalUIChange>
        , IReceive<SignalStoryTale>
    {
        //ui
        Transform _uiPopupsLayer;//UIE layer
        Transform _uiPopupPanel;//UIE StoryTail
        Transform _uiScreenPanel;//background

        /// <summary>
        /// Speaker popups and personage holders for each side; ShowPage fills only the side an
        /// entry's position names, after callers have hidden and emptied both.
        /// </summary>
        UIActorPopup _uiPanelLeft;
        UIActorPopup _uiPanelRight;
        Transform _uiPersLeft;
        Transform _uiPersRight;
        Button _btnNext;

        Button _btnSkip;
        TextMeshProUGUI _labelSkip;

        /// <summary>
        /// All UI lookups happen here through SetupUI, so the StoryTale and LocationBG hierarchy
        /// must already be in the scene when this processor is created.
        /// </summary>
        public ProcessingStoryTale()
        {
			Debug.Log ("ProcessingStoryTale :ProcessingStoryTale");
			SetupUI ();
		}

		void SetupUI()
		{
			Debug.Log ("ProcessingStoryTale :SetupUI");
			string nameUIPopups = "[UI]/MasterCanvas/ResizebleCanvas/UIE - StoryTale/main/";
			_uiScreenPanel = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/LocationBG/");
			_uiPopupsLayer = ProcessingScene.Default.Get ("[UI]/MasterCanvas/ResizebleCanvas/UIE - StoryTale/");
			_uiPopupPanel = ProcessingScene.Default.Get (nameUIPopups);
			_uiPanelLeft = ProcessingScene.Default.Get(nameUIPopups+"StoryTale_Panel_left/popup").GetComponent<UIActorPopup>();
			_uiPanelRight = ProcessingScene.Default.Get(nameUIPopups+"StoryTale_Panel_right/popup").GetComponent<UIActorPopup>();
			_uiPersLeft = ProcessingScene.Default.Get(nameUIPopups+"Pers_left");
			_uiPersRight = ProcessingScene.Default.Get(nameUIPopups+"Pers_right");
			_btnNext = ProcessingScene.Default.Get(nameUIPopups+"ButtonOver").GetComponent<Button>();
			_btnNext.onClick.AddListener (OnNextTap);
			_btnSkip = ProcessingScene.Default.Get(nameUIPopups+"ButtonSkip").GetComponent<Button>();
			_btnSkip.onClick.AddListener (OnSkipStory);
			_labelSkip = ProcessingScene.Default.Get(nameUIPopups+"ButtonSkip/label").GetComponent<TextMeshProUGUI>();
		}


		public void HandleSignal(SignalUIChange arg)
		{
			if (arg.tag == Tag.StateChange) {
				if (arg.Name == SignalName.StoryShowON) {
					UpdateView ();
				}
				else if (arg.Name == SignalName.StoryShowOFF) {
					ShowPanel (false);
				}
			}
		}

		/// <summary>
		/// Toggles the story layer and its main panel together and sends the opposite blur state:
		/// BlurOFF while the story is visible, BlurON once it is hidden.
		/// </summary>
		void ShowPanel(bool show)
		{
			if (show) {
				_uiPopupsLayer.gameObject.SetActive (true);
				_uiPopupPanel.gameObject.SetActive (true);
                ProcessingSignals.Send(new SignalUIChange (Tag.StateChange, name: "BlurOFF"));
			} else {
				_uiPopupsLayer.gameObject.SetActive (false);
				_uiPopupPanel.gameObject.SetActive (false);
                ProcessingSignals.Send(new SignalUIChange (Tag.StateChange, name: "BlurON"));
			}
		}

   		void SetupLoc()
   		{
   			Debug.Log ("ProcessingStoryTale :SetupLoc");
			var session = Toolbox.Get<DataGameSession>();
			int stage = session.stage;
			int level = session.level;
			Debug.Log(string.Format("stage:{0} level:{1}", stage, level));
		}

		/// <summary>
		/// Example: storyLine 2, level 2, entries needing levels 0,0,1,1,3: entries 2 and 3 pass,
		/// entry 4 needs 3, so storyLine becomes 3 and level 2 starts. If every entry passes, the
		/// story moves past its end instead.
		/// </summary>
		public void OnSkipStory()
		{
			Debug.Log ("ProcessingStoryTale : SkipStory");
			ProcessingSignals.Send(new SignalSoundFX(SignalSoundFX.Tag.PlaySFX, name: Sound.API.ButtonTap));
			var dt_loc = Toolbox.Get<DataGameLocations>();
			var session = Toolbox.Get<DataGameSession>();
			int stage = session.stage;
			int level = session.level;
			int storyLine = session.storyLine;
			Debug.Log(string.Format("SkipStory current stage:{0} level:{1} storyLine:{2}", stage, level, storyLine));

			// Walks forward from the current entry until one needs a level the player has not
			// reached, then steps back one (never before the first entry) so that entry stays
			// current.
			int slCount = dt_loc.dataLocations[stage].location.story_line.Count;
			int levelsCount = dt_loc.dataLocations[stage].location.boards_preferences.Count;
			for(int i=storyLine; i< slCount; i++)
			{
				StoryLinePersonage story = dt_loc.dataLocations[stage].location.story_line[i];
				if(level < story.levelToShow)
				{
					if (i > 0) i--;
					session.storyLine = i;
		            ProcessingSignals.Send(new SignalUIChange (Tag.StateChange, name: SignalName.StoryShowOFF));
					if (!Toolbox.Contains<ProcessingLevelsManager>()) {
						Toolbox.Add<ProcessingLevelsManager>(null);
					}
					ProcessingSignals.Send(new SignalLevelManager(Tag.StateStart, stage: stage, level: level));
					return;
				}
				else {
					session.storyLine = i;
					storyLine = i;
				}
			}
			//if do not find proper level, so we can skip to next Chapter
			if(storyLine == (slCount-1))
			{
				// Reached only when the loop ran through the last entry without a locked one;
				// storyLine becomes slCount, the value CheckStoryState treats as a finished
				// chapter story.
				storyLine++;
				session.storyLine = storyLine;
			}
			// The level starts only while the stage still has a board for it; otherwise nothing
			// more is sent and the story stays open.
			if (storyLine >= slCount && level < levelsCount) {
				ProcessingSignals.Send(new SignalUIChange (Tag.StateChange, name: SignalName.StoryShowOFF));
				if (!Toolbox.Contains<ProcessingLevelsManager>()) {
					Toolbox.Add<ProcessingLevelsManager>(null);
				}
				ProcessingSignals.Send(new SignalLevelManager(Tag.StateStart, stage: stage, level: level));
			}
		}


		void ShowStory()
		{
			Debug.Log ("ProcessingStoryTale :ShowStory");
			var dt_loc = Toolbox.Get<DataGameLocations>();
			var session = Toolbox.Get<DataGameSession>();
			int stage = session.stage;
			int level = session.level;
			int storyLine = session.storyLine;
			Debug.Log(string.Format("stage:{0} level:{1} storyLine:{2}", stage, level, storyLine));
			Debug.Log (dt_loc.dataLocations[stage].location.Name ?? "");

			int slCount = dt_loc.dataLocations[stage].location.story_line.Count;
			int levelsCount = dt_loc.dataLocations[stage].location.boards_preferences.Count;
			if (storyLine >= slCount) {//if current storyLine >=story.levelToShow run next level or if is last gameover
				// On the last stage, running out of entries sends StoryFinish before the board
				// count is checked, even if boards remain.
				if (stage == dt_loc.dataLocations.Count - 1) {
					// Stepping back to the last entry keeps story_line[storyLine] in range for the
					// StoryFinish handler, which marks that entry's event as sent.
					session.storyLine--;
					ProcessingSignals.Send(new SignalStoryTale(Tag.StateChange, SignalName.StoryFinish));
					return;
				} else if (level < levelsCount) {
		            ProcessingSignals.Send(new SignalUIChange (Tag.StateChange, name: SignalName.StoryShowOFF));
					if (!Toolbox.Contains<ProcessingLevelsManager>()) {
						Toolbox.Add<ProcessingLevelsManager>(null);
					}
					//it's important to send level event AFTER  storyTale removing!
					ProcessingSignals.Send(new SignalLevelManager(Tag.StateStart, stage: stage, level: level));
					return;
				}
				else {
					// No board is left for this level either, so CheckStoryState moves on to the
					// next stage or the lobby.
					CheckStoryState();
					return;
				}
			}


			// Both sides are hidden and emptied before ShowPage turns on only the side the chosen
			// entry names, so no earlier speaker stays on screen.
			_uiPersLeft.gameObject.SetActive(false);
			_uiPersRight.gameObject.SetActive(false);
			_uiPanelLeft.gameObject.SetActive(false);
			_uiPanelRight.gameObject.SetActive(false);

			ClearChilds (_uiPersLeft);
			ClearChilds (_uiPersRight);

			GameObject screenStory = dt_loc.dataLocations[stage].location.screenPrefab;
			ClearChilds (_uiScreenPanel);
			Object.Instantiate(screenStory, _uiScreenPanel);
			StoryLinePersonage story = dt_loc.dataLocations[stage].location.story_line[storyLine];
			// An entry that needs a higher level is not shown yet; the previous entry is shown
			// again instead. The first entry has none before it and is shown.
			if(level < story.levelToShow && storyLine > 0)
			{
				Debug.Log("ProcessingStoryTale :ShowStory storyLine--");
				Debug.Log(string.Format("stage:{0} level:{1} storyLine:{2}", stage, level, storyLine));
				storyLine--;
				session.storyLine = storyLine;
				story = dt_loc.dataLocations[stage].location.story_line[storyLine];
			}
			ShowPage(story);
		}


		void OnNextTap()
		{
			ProcessingSignals.Send(new SignalSoundFX(SignalSoundFX.Tag.PlaySFX, name: Sound.API.ButtonTap));
			Debug.Log ("ProcessingStoryTale :OnNextTap");

			CheckStoryState();
		}

		/// <summary>
		/// Advances past the current entry unless something must come first: an unsent event is
		/// sent and the method stops, or a level the entry still needs is started. Otherwise
		/// storyLine moves on and the next entry is shown, or the level starts when entries run
		/// out.
		/// </summary>
		void OnNextStoryLine()
		{
			Debug.Log ("ProcessingStoryTale :OnNextStoryLine");
			var dt_loc = Toolbox.Get<DataGameLocations>();
			var session = Toolbox.Get<DataGameSession>();
			int stage = session.stage;
			int storyLine = session.storyLine;
			StoryLinePersonage story = dt_loc.dataLocations[stage].location.story_line[storyLine];
			int level = session.level;

			// The story waits here; the KidnapPrince animation event handler marks the entry's
			// event as sent and calls this method again so it can move on.
			if (story.sendEvent && !story.eventSended) {
				ProcessingSignals.Send(new SignalStoryTale(Tag.StateChange, story.eventName, value: story.eventValue));
				return;
			} else {
				//go next level
				if (level < (story.levelToShow - 1)) {
					
					Debug.Log (
						string.Format ("NEED NEXT LEVEL stage:{0} level:{1} < story.levelToShow:{2}", stage, level, story.levelToShow)
					);
	 
					var handData = session.listChapters [stage].Hands [level];
	 
					if (handData.isWin) {
						session.level++;
					} else {
						Debug.Log (
							string.Format ("<color=red>WARNING: </color> !!! handData.isWin {0} !!!", handData.isWin)
						);
					}				
					// NextLevel reads session.level itself, so the increment above, or its
					// absence, decides which level starts.
					NextLevel ();
					return;
				}
			}

			// storyLine is saved before anything is shown, so a later show or skip starts from the
			// next entry.
			storyLine++;
			session.storyLine = storyLine;

			_uiPersLeft.gameObject.SetActive(false);
			_uiPersRight.gameObject.SetActive(false);
			_uiPanelLeft.gameObject.SetActive(false);
			_uiPanelRight.gameObject.SetActive(false);

			ClearChilds (_uiPersLeft);
			ClearChilds (_uiPersRight);

			// When the level is exactly one below the entry's levelToShow and not 0, the entry
			// just passed is shown again though storyLine already points past it; e.g. level 2
			// with levelToShow 3.
			if(level > 0 && level == (story.levelToShow - 1))
			{
				ShowPage(story);
				return;
			}

			Debug.Log(string.Format("stage:{0} level:{1} storyLine:{2}", stage, level, storyLine));
			Debug.Log (dt_loc.dataLocations[stage].location.Name ?? "");
			int slCount = dt_loc.dataLocations[stage].location.story_line.Count;
			if (storyLine >= slCount) {
				NextLevel();
				return;
			}

			story = dt_loc.dataLocations[stage].location.story_line[storyLine];
			// Same check for the next entry: if it still needs more levels, the current hand's
			// result decides whether to advance before the level starts.
			if(level < (story.levelToShow-1))
			{
				Debug.Log (
					string.Format ("NEED NEXT LEVEL stage:{0} level:{1} < story.levelToShow:{2}", stage, level,
						story.levelToShow)
				);
				var handData2 = session.listChapters [stage].Hands [level];

				if (handData2.isWin)
				{
					session.level++;
				}
				else
				{
					Debug.Log(string.Format("<color=red>WARNING: </color> !!! handData.isWin {0} !!!", handData2.isWin));
				}

				NextLevel ();
				return;
			}
			ShowPage(story);
		}

		/// <summary>
		/// Shows the panel, then fills one side: the personage prefab goes into that side's holder
		/// and the popup gets the 'name_' title and the entry's locString; a position other than
		/// Left or Right shows no speaker, and a switchBackgroundTo prefab replaces the stage
		/// background.
		/// </summary>
		void ShowPage(StoryLinePersonage story)
		{
			Debug.Log ("ProcessingStoryTale :ShowPage");
			ShowPanel (true);
			string title = GetTitleByType (story.personage);
			string text = story.locString;
			switch (story.position) {
			case ScreenPosition.Left:
				_uiPersLeft.gameObject.SetActive(true);
				Object.Instantiate (story.prefabPers, _uiPersLeft);
				_uiPanelLeft.UpdateLocalization (title, text);
				_uiPanelLeft.gameObject.SetActive (true);
				break;
			case ScreenPosition.Right:
				_uiPersRight.gameObject.SetActive(true);
				Object.Instantiate (story.prefabPers, _uiPersRight);
				_uiPanelRight.UpdateLocalization (title, text);
				_uiPanelRight.gameObject.SetActive (true);
				break;
			}
			if (story.switchBackgroundTo != null) {
				ClearChilds (_uiScreenPanel);
				Object.Instantiate(story.switchBackgroundTo, _uiScreenPanel);
			}
		}

		public void HandleSignal(SignalStoryTale arg)
		{
			var session = Toolbox.Get<DataGameSession>();
			int stage = session.stage;
			int storyLine = session.storyLine;
			DataLocation location = Toolbox.Get<DataGameLocations>().dataLocations[stage].location;
			if (arg.tag == Tag.StateChange) {
				if (arg.Name == SignalName.LevelComplete) {
					Debug.Log (
						string.Format (
							"<color=green>Level Complete</color>  level: {0}, stage: {1}, storyline: {2}", session.level, session.stage,
							session.storyLine
						)
					);
					CheckStoryState ();
					return;
				}
				if (arg.Name == SignalName.StartStageEvent) {
					CheckStoryState ();
					return;
				}
				if (arg.Name == SignalName.StoryFinish) {
					Debug.Log (
						string.Format (
							"<color=yellow>StoryFinish</color>  level: {0}, stage: {1}, storyline: {2}", session.level, session.stage,
							session.storyLine
						)
					);
					Toolbox.Get<DataGameLocations> ().isGameOver = true;
					_btnSkip.gameObject.SetActive (false);
					ProcessingSignals.Send (new SignalSoundFX (SignalSoundFX.Tag.PlaySFX, name: Sound.API.Win));
					// Marking the entry's event as sent lets the following OnNextStoryLine pass it
					// instead of sending the event again.
					location.story_line [storyLine].eventSended = true;
					CheckStoryState ();
					return;
				}
				if (arg.Name == SignalName.AnimationEvent) {
					if (arg.Value == "KidnapPrince") {
						// Marks the waiting entry as done so OnNextStoryLine moves past it rather
						// than resending its event.
						location.story_line [storyLine].eventSended = true;
						OnNextStoryLine ();
						return;
					}
				}
			}
		}

		/// <summary>
		/// Starts the session's stage and level as stored, after hiding the story and adding the
		/// levels manager to the Toolbox if it is absent.
		/// </summary>
		void NextLevel()
		{
			var session = Toolbox.Get<DataGameSession>();
			int stage = session.stage;
			int level = session.level;
			if (!Toolbox.Contains<ProcessingLevelsManager>()) {
				Toolbox.Add<ProcessingLevelsManager>(null);
			}
            ProcessingSignals.Send(new SignalUIChange (Tag.StateChange, name: SignalName.StoryShowOFF));
			ProcessingSignals.Send(new SignalLevelManager(Tag.StateStart, stage: stage, level: level));
		}

		//Check current story and level state - already showed or not
		void CheckStoryState()
		{
			// An unfinished chapter story goes to OnNextStoryLine; a finished one starts the next
			// level, else the next stage, else the lobby, saving progress in the first two cases.
			Debug.Log ("ProcessingStoryTale :CheckStoryState");
			var dt_loc = Toolbox.Get<DataGameLocations>();
			var session = Toolbox.Get<DataGameSession>();
			int stage = session.stage;
			int level = session.level;
			int storyLine = session.storyLine;
			int slCount = dt_loc.dataLocations[stage].location.story_line.Count;
			int levelsCount = dt_loc.dataLocations[stage].location.boards_preferences.Count;
			if (storyLine < slCount) {
				Debug.Log (
					string.Format (
						"ProcessingStoryTale : stage:{0}  storyLine:{1} slCount:{2} Chapter show NOT complete", stage,
						storyLine, slCount
					)
				);
				OnNextStoryLine ();	//on ShowPage()
				return;
			} else {
				Debug.Log (
					string.Format (
						"ProcessingStoryTale : storyLine:{0} slCount:{1} Chapter show Complete", storyLine,
						slCount
					)
				);
				// Example: with 5 boards, level 3 becomes 4 and starts; at level 4 there is no
				// further board, so the stage advances.
				if (level < levelsCount - 1) {
					++level;
					session.level = level;
					ProcessingSignals.Send(new SignalUIChange (Tag.StateChange, name: SignalName.StoryShowOFF));
					ProcessingSignals.Send(new SignalUIChange(Tag.StateSaveData));
					ProcessingSignals.Send(new SignalLevelManager(Tag.StateStart, stage: stage, level: level));
					return;
				} else {
					int stagesCount = dt_loc.dataLocations.Count;
					if (stage < (stagesCount - 1)) {
						// A new stage restarts at entry 0 and level 0; the resource init carries
						// the new stage index, and StoryShowON reopens the story through
						// UpdateView.
						++stage;
						session.stage = stage;
						session.storyLine = 0;
						session.level = 0;
						ProcessingSignals.Send(
							new SignalResourceInit(SignalResourceInit.Tag.Location, name: "Location", value: Toolbox.Get<DataGameSession>().stage)
						);
						ProcessingSignals.Send(new SignalUIChange(Tag.StateSaveData));
						ProcessingSignals.Send(new SignalUIChange(Tag.StateChange, SignalName.StoryShowON));
						return;
					}
					//FINAL
					GameObject screenStory = Toolbox.Get<DataGameLocations>().prefabLobby;
					ClearChilds (_uiScreenPanel);
					Object.Instantiate(screenStory, _uiScreenPanel);
					ProcessingSignals.Send(new SignalUIChange (Tag.StateChange, name: SignalName.StoryShowOFF));
					ProcessingSignals.Send(new SignalUIChange(Tag.StateChange, SignalName.LobbyInterfaceON));
				}
			}
		}

  		/// <summary>
  		/// Builds a title name from the personage enum, e.g. a value X gives 'name_X'.
  		/// </summary>
  		string GetTitleByType(PersType pers)
  		{
			return "name_"+pers.ToString ();
		}

		/// <summary>
		/// Refreshes the skip label from localization on each show before clearing both personage
		/// holders and choosing the entry.
		/// </summary>
		void UpdateView()
		{
			_labelSkip.text = ProcessingLocalization.Default.GetLocalStringByName ("skip");
			ClearChilds (_uiPersLeft);
			ClearChilds (_uiPersRight);
			ShowStory ();
		}

		/// <summary>
		/// Destroying while iterating the transform works because Object.Destroy takes effect at
		/// the end of the frame; until then old children sit beside any replacement instantiated in
		/// the same frame.
		/// </summary>
		void ClearChilds(Transform target)
		{
			foreach (Transform child in target)
			{
				Object.Destroy(child.gameObject);
			}
		}

		//INIT
		public void HandleSignal(SignalGlobalInit arg)
		{
			if (arg.tag == SignalGlobalInit.Tag.Setup) {
				Setup ();
			}
		}

		/// <summary>
		/// Announces the init step with a localized loading label and reports it ready right away;
		/// no work runs between the two signals.
		/// </summary>
		void Setup()
		{
			ProcessingSignals.Send(new SignalInitingChange(SignalInitingChange.Tag.InitSequenceStart, ProcessingLocalization.Default.GetLocalStringByName("loading_stage_02")));

        	SetupFinish();
		}

		void SetupFinish()
		{
            ProcessingSignals.Send (new SignalInitingReady(SignalInitingReady.Tag.StepReady, SignalState.OK));
		}
    }
}
