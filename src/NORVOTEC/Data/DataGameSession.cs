using NORVOTEC.Data.Solitaire;
using NORVOTEC.Global;
using NORVOTEC.Global.States;
using NORVOTEC.Signals;
using NORVOTEC.Solitaire.Data;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace NORVOTEC.Data
{
    /// <summary>
    /// List of save slots with the index of the active slot.
    /// </summary>
    [System.Serializable]
    public class SaveData
    {
        [SerializeField]
        public List<DataSaveSlot> Saves = new List<DataSaveSlot>();

        public int currentSlot = 0;
        public bool isNew = true;

        public void Clear()
        {
            Saves.Clear();
        }

        public void Add(DataSaveSlot slot)
        {
            Saves.Add(slot);
            // A newly added slot always becomes the current one.
            currentSlot = (Saves.Count - 1);
            ProcessingSignals.Send(new SignalUIChange(Tag.StateSaveData));
        }

        public void Delete(int idx)
        {
            // Keeps currentSlot on the same save when an earlier slot is removed. Deleting the
            // current slot leaves the index on the slot that follows it, or on the one before when
            // it was the last, and the session takes that slot before the save. Deleting the only
            // slot asks for a first player instead.
            bool wasCurrent = idx == currentSlot;
            if (idx < currentSlot || wasCurrent && idx == Saves.Count - 1 && idx > 0)
            {
                currentSlot--;
            }
            Saves.Remove(Saves[idx]);
            if (Saves.Count == 0)
            {
                ProcessingSignals.Send(new SignalUIChange(SignalUIChange.Tag.SetPlayer, "PlayerFirst"));
                return;
            }
            if (wasCurrent) ProcessingSignals.Send(new SignalUIChange(SignalUIChange.Tag.SetPlayer, "PlayerSelect", currentSlot));
            ProcessingSignals.Send(new SignalUIChange(Tag.StateSaveData));
        }
    }

    [CreateAssetMenu(fileName = "DataGameSession", menuName = "Data/DataGameSession")]
    public class DataGameSession : DataGame
    {
        //Game Session - Save - Start
        public float timeLevelStart;
        public int currentStep = 0;

        //location save data
        [Space]
        public int location = 0;
        /// <summary>
        /// stage, level and storyLine together give the story position that ProcessingStoryTale
        /// reads and moves forward.
        /// </summary>
        public int stage;
        public int level;
        public int storyLine;

        //Player data
        [Space]
        public string PlayerName;

        // components
        [Space]
        public StateGlobal State;
        [Space]
        public float width;
        public float heigth;
        [Space]
        public GameObject deckPrefab;
        [Space]
        public NORVOTEC.Global.States.StateStory stateStory;
        [Space]
        public Time startLevelTS;

        [Space]
        public ItemType currentPickableItem = ItemType.none;
        [Space]
        public List<DataGameBooster> listGameBoosters = new List<DataGameBooster>();
        [Space]
        [SerializeField]
        public GameDefinition[] gameDefinitions;
        [Space]
        public List<DataChapter> listChapters = new List<DataChapter>(); //chapters: each chapter have a hands

        [Space]
        public GameObject buttonPrefab;
        [Space]
        public GameObject buttonPlayer;
        [Space]
        public List<GameObject> resultPrefab = new List<GameObject>(4);

        [Space]
        [Header("INI Settings")]
        public bool bShowPortalLogo = false;
        public bool bShowMoreGames = false;
        public bool bShowConsole = false;
        public bool bShowLangSwitch = false;

        [Space]
        public SaveData Saves = new SaveData();

        public void CleanSession()
        {

        }

        public void UpdateData()
        {
        }

        public override void Dispose()
        {
            CleanSession();
        }
    }

    public struct GameDefinition
    {
        public string jpegUrl;
        public string pngUrl;
        public string link;
        public string name;

        public Texture2D loadedTexture;

        /// <summary>
        /// The key is the hex MD5 of name + link + pngUrl, which gives 32 lowercase hex characters;
        /// jpegUrl is not part of it.
        /// </summary>
        public string GetMD5Hash()
        {
            using (MD5 md5Hash = MD5.Create())
            {
                return GetMd5Hash(md5Hash, name + link + pngUrl);
            }
        }

        private static string GetMd5Hash(MD5 md5Hash, string input)
        {
            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // "x2" writes two lowercase hex digits per byte, keeping leading zeros.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }
    }

}
