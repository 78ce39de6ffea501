/*
 * Saves and loads player progress in response to StateSaveData and StateLoadData UI signals.
 * SaveData writes the settings to PlayerPrefs, then copies the session's player name, stage,
 * level, story line, game-over flag, wild cards and boosters into the slot at the current slot
 * index. It then serializes the whole save collection with BinaryFormatter to Player.dat in a
 * fixed folder. LoadData reads that file back, replaces the session's saves, and copies the
 * current slot's fields back into the session, the locations data and GameMaster. The PlayerPrefs
 * settings are not read back here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using NORVOTEC.UIActors;
using NORVOTEC.Data;
using NORVOTEC.Data.Solitaire;
using QuickEngine;
using QuickEngine.Extensions;
using NORVOTEC.Solitaire.Data;
using System.IO;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using NORVOTEC.Signals;
using System;
using TMPro;

namespace NORVOTEC.Princess
{
	public class ProcessingStoreData : ProcessingBase,
		IReceive<SignalUIChange>
	{

		UnityEngine.Object _data;

		public ProcessingStoreData() : base()
		{
			Debug.Log("ProcessingStoreData :ProcessingStoreData");
			//---------------------------------------------------
		}

		//---------------------------
		public void HandleSignal(SignalUIChange arg)
		{
			// Any tag other than StateSaveData and StateLoadData is ignored, so StateChange
			// signals do nothing here.
			switch (arg.tag)
			{
				case Tag.StateSaveData:
					Debug.Log("Save");
					SaveData();
					break;
				case Tag.StateLoadData:
					Debug.Log("Load");
					LoadData();
					break;
				default:
					break;
			}
		}

		//-------------------------------------
		private void SaveData()
		{
			Debug.Log("ProcessingStoreData :SaveData");

			//-------------------
			var settings = Toolbox.Get<DataGameSettings>();

			// The two flags are stored as ints through ToInt, since PlayerPrefs has no bool
			// setter.
			PlayerPrefs.SetInt("bNotification", settings.Notification.ToInt());
			PlayerPrefs.SetInt("bMessage", settings.Message.ToInt());

			PlayerPrefs.SetFloat("volumeMUSIC", settings.VolumeMUSIC);
			PlayerPrefs.SetFloat("volumeFX", settings.VolumeFX);

			PlayerPrefs.SetString("sLanguage", settings.Language);

			PlayerPrefs.SetString("sFBid", settings.FBid);

			// The login type enum is stored as its int value.
			PlayerPrefs.SetInt("loginType", (int)settings.loginType);

			//-------------------
			var dataSession = Toolbox.Get<DataGameSession>();

			var saves = dataSession.Saves;

			DataSaveSlot dataSaveSlot = new DataSaveSlot();

			dataSaveSlot.Name = dataSession.PlayerName;
			dataSaveSlot.Stage = dataSession.stage;
			dataSaveSlot.Level = dataSession.level;
			dataSaveSlot.StoryLine = dataSession.storyLine;
			dataSaveSlot.isGameOver = Toolbox.Get<DataGameLocations>().isGameOver;
			dataSaveSlot.WildCard_MaxCount = GameMaster.my_GameMaster.max_number_of_wildcards;
			dataSaveSlot.WildCards = GameMaster.my_GameMaster.wild_cards;
			dataSaveSlot.GameBoosters = dataSession.listGameBoosters;

			string path;

			path = "c:/Games/LORVOZA/Princess Solitaire/";

			List<string> _paths = new List<string>();
			_paths.Add("c:/Games/");
			_paths.Add("c:/Games/LORVOZA/");
			_paths.Add("c:/Games/LORVOZA/Princess Solitaire/");

			// Creates the folder chain parent first, skipping levels that already exist, so the
			// file can then be opened in the innermost folder.
			for (int i = 0; i < _paths.Count; i++)
			{
				if (Directory.Exists(_paths[i]))
				{
					Debug.Log("That path " + _paths[i] + " exists already.");
					continue;
				}
				Directory.CreateDirectory(_paths[i]);
				Debug.Log($"The directory {_paths[i]} was created successfully at {Directory.GetCreationTime(_paths[i])}.");
			}

			var currentslot = dataSession.Saves.currentSlot;
			// Only the current slot is replaced. Other slots in the collection keep their earlier
			// contents and are written out with it.
			saves.Saves[currentslot] = dataSaveSlot;

			FileStream stream = new FileStream(@path + "Player.dat", FileMode.OpenOrCreate);

			BinaryFormatter bf = new BinaryFormatter();

			// Writes the whole collection, including currentSlot, as the SaveData object that
			// LoadData later casts back.
			bf.Serialize(stream, saves);

			stream.Close();
		}

		private void LoadData()
		{
			Debug.Log("ProcessingStoreData :LoadData");

			string path;

			path = "c:/Games/LORVOZA/Princess Solitaire/";

			// Without the folder nothing has been saved yet, so the session is left unchanged.
			if (!Directory.Exists(path))
			{
				Debug.Log("That path " + path + " not exists already.");
				return;
			}

			var tempDataSaveSlot = new DataSaveSlot();

			var dataSession = Toolbox.Get<DataGameSession>();

			FileStream stream = null;

			try
			{
				stream = new FileStream(@path + "Player.dat", FileMode.OpenOrCreate);

				// OpenOrCreate makes an empty file when none exists, so a zero length means there
				// is no save. In that case the saves are cleared and marked new instead of being
				// deserialized.
				if (stream.Length == 0)
				{
					stream.Close();
					//------------------------------

					dataSession.Saves.isNew = true;
					var saves = dataSession.Saves;
					saves.Clear();
					dataSession.Saves = saves;

					return;
				}

				BinaryFormatter bf = new BinaryFormatter();

				SaveData saveDataBinary = (SaveData)bf.Deserialize(stream);

				stream.Close();

				dataSession.Saves = saveDataBinary;

				var currentslot = saveDataBinary.currentSlot;
				// The slot to restore is the one stored as currentSlot in the file, not the
				// session's earlier slot.
				tempDataSaveSlot = saveDataBinary.Saves[currentslot];

				dataSession.PlayerName = tempDataSaveSlot.Name;
				dataSession.stage = tempDataSaveSlot.Stage;
				dataSession.level = tempDataSaveSlot.Level;
				dataSession.storyLine = tempDataSaveSlot.StoryLine;
				Toolbox.Get<DataGameLocations>().isGameOver = tempDataSaveSlot.isGameOver;
				GameMaster.my_GameMaster.max_number_of_wildcards = tempDataSaveSlot.WildCard_MaxCount;
				GameMaster.my_GameMaster.wild_cards = tempDataSaveSlot.WildCards;
				dataSession.listGameBoosters = tempDataSaveSlot.GameBoosters;

				// isNew is cleared only after every field has been copied, so a failure above
				// leaves it at its earlier value.
				dataSession.Saves.isNew = false;
			}
			catch (Exception ex)
			{
				// On failure the stream is closed and the error logged. Session fields assigned
				// before the failing step keep their new values.
				if (stream != null)
				{
					stream.Close();
				}
				// The file that failed to load is not written over here.
				Debug.LogError($"The process failed: {ex.Message}");
			}
		}
	}
}
