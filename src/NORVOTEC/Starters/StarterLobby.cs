/*
 * Sets up the lobby scene. It registers the lobby's location data and the lobby processings, and
 * tells the UI to load its data partway through. It also forwards window size changes and pause
 * changes as UI signals.
 */
namespace NORVOTEC.Starters
{
	using Data;
	using DG.Tweening;
	using MainUI;
	using Princess;
	using global::Processings.UI;
	using global::Processings.UI.Popup;
	using UnityEngine;

	public class StarterLobby : Starter
	{
		public DataGame dataGameLocations;

		protected override void Setup()
		{
			Toolbox.Get<ProcessingSceneLoad>().sceneClosing = CloseScene;

			Toolbox.Add(dataGameLocations);
			
			Toolbox.Add<Processings.ProcessingResize>();
			Toolbox.Add<ProcessingPaused>();
			Toolbox.Add<ProcessingStoreData>();
			// Sent after ProcessingStoreData is added and before the settings, popup and lobby
			// processings, so only the processings added above exist when it goes out.
			ProcessingSignals.Send(new Signals.SignalUIChange {tag = Tag.StateLoadData});
			Toolbox.Add<ProcessingSettings>();
			Toolbox.Add<ProcessingTooltips>();
			Toolbox.Add<ProcessingPopupAsk>();
			Toolbox.Add<ProcessingChangePlayer>();
			Toolbox.Add<ProcessingPopupNewProfile>();
			Toolbox.Add<ProcessingLobby>();
		}

		private void CloseScene()
		{
			ProcessingTimer.Default.Dispose();
			DOTween.KillAll();
		}
		
		private void OnRectTransformDimensionsChange()
		{
			ProcessingSignals.Send(new Signals.SignalUIChange {tag = Tag.StateChange, Name = "RectTransformDimensionsChange"});
		}

		/// <summary>
		/// Unity calls this when the window loses or gets focus; it shows or hides the paused screen.
		/// </summary>
		private void OnApplicationPause(bool paused)
		{
			// Pausing sends StateStart and resuming sends StateStop, both under the name "Paused".
			ProcessingSignals.Send(new Signals.SignalUIChange {tag = paused ? Tag.StateStart : Tag.StateStop, Name = "Paused"});
		}
	}
}
