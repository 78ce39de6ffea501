/*
 * Shows the location selection popup and starts the level the player taps. A "SelectLocationON" UI
 * change shows the panels and adds one entry per location to the scroll content. Closing, or
 * tapping a level, hides the popup and clears that content, so the next showing starts from an
 * empty list. A TapStart level select first makes sure a levels manager is registered in the
 * Toolbox, then sends StateStart with the tapped stage and level.
 */
using UnityEngine;
using UnityEngine.UI;
using NORVOTEC.UIActors.Tools;
using QuickEngine;
using NORVOTEC.Data;
using NORVOTEC.Solitaire.Data;
using NORVOTEC.Signals;

namespace NORVOTEC.Princess
{
	public class ProcessingSelectLocation : ProcessingBase, IReceive<SignalUIChange>,
		IReceive<SignalLevelSelect>
	{
		Transform _uiPopupsLayer;
		Transform _uiPopupPanel;
		UIActorPanelLocationsView _uiContent;
		Button _btnClose;

		public ProcessingSelectLocation() : base()
		{
			Debug.Log("ProcessingSelectLocation :ProcessingSelectLocation");
			//--------------------
			SetupUI();
			//--------------------
		}

		void SetupUI()
		{
			Debug.Log("ProcessingSelectLocation :SetupUI");
			//----------------------------------

			//---------------------------------------------------------

			_uiPopupsLayer = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - PopupSelectLocation/");
			_uiPopupPanel = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - PopupSelectLocation/Panel_Levels_Select");
			_uiContent = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - PopupSelectLocation/Panel_Levels_Select/PanelBG/Panel/Scroll View/Viewport/Content").GetComponent<UIActorPanelLocationsView>();
			_btnClose = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - PopupSelectLocation/Panel_Levels_Select/ButtonClose").GetComponent<Button>();
			_btnClose.onClick.AddListener(OnClose);
		}

		/// <summary>
		/// The close button sends two changes, hiding this popup and showing the lobby, then
		/// empties the list that UpdateView filled.
		/// </summary>
		void OnClose()
		{
			ProcessingSignals.Send(new SignalUIChange()
			{
				tag = Tag.StateChange,
				Name = "SelectLocationOFF"
			});

			ProcessingSignals.Send(new SignalUIChange()
			{
				tag = Tag.StateChange,
				Name = "LobbyInterfaceON"
			});

			_uiContent.Clear();
		}

		public void HandleSignal(SignalUIChange arg)
		{
			switch (arg.tag)
			{
				case Tag.StateChange:
					{

						if (arg.Name == "SelectLocationON")
						{
							//--------------------------------
							_uiPopupsLayer.gameObject.SetActive(true);
							_uiPopupPanel.gameObject.SetActive(true);
							// UpdateView runs after the panels are activated and adds entries
							// without clearing, so the list relies on OnClose or a level tap
							// having cleared it.
							UpdateView();
						}
						else if (arg.Name == "SelectLocationOFF")
						{
							//--------------------------------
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
		/// The session stage is read only for the logs. The list gets one AddLocation call per
		/// location index from 0 to count - 1, so 5 locations add entries 0 to 4.
		/// </summary>
		void UpdateView()
		{
			Debug.Log("ProcessingSelectLocation :UpdateView");
			//----------------------
			var dataLocations = Toolbox.Get<DataGameLocations>();

			var dataSession = Toolbox.Get<DataGameSession>();

			var stage = dataSession.stage;
			var level = dataSession.level;

			Debug.Log($"stage:{stage} level:{level}");
			

			Debug.Log(dataLocations.dataLocations[stage].location.Name ?? "");
			Debug.Log($"Levels count in stage:{dataLocations.dataLocations[stage].location.boards_preferences.Count}");

			var count = dataLocations.dataLocations.Count;
			for (var i = 0; i < count; i++)
			{
				_uiContent.AddLocation(i);
			}
		}

		public void HandleSignal(SignalLevelSelect arg)
		{
			switch (arg.tag)
			{
				case Tag.TapStart:
					{
						var dataLocations = Toolbox.Get<DataGameLocations>();

						var stage = arg.Stage;
						var level = arg.Level;

						Debug.Log($"stage:{stage} level:{level}");

						Debug.Log(dataLocations.dataLocations[stage].location.Name ?? "");
						Debug.Log($"Name:{arg.Name} : {dataLocations.dataLocations[stage].location.boards_preferences[level].Name}");

						ProcessingSignals.Send(new SignalUIChange()
						{
							tag = Tag.StateChange,
							Name = "SelectLocationOFF"
						});

						_uiContent.Clear();

						// The levels manager is added to the Toolbox only if it is missing. It
						// therefore exists before the StateStart below is sent, and repeated taps
						// do not register a second one.
						if (!Toolbox.Contains<ProcessingLevelsManager>())
						{
							Toolbox.Add<ProcessingLevelsManager>();
						}

						ProcessingSignals.Send(new SignalLevelManager()
						{
							tag = Tag.StateStart,
							Stage = stage,
							Level = level
						});
					}
					break;
				default:
					break;
			}
		}
	}
}
