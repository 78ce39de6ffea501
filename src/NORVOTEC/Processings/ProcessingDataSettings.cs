/*
 * Keeps the game's settings in DataGameSettings in step with PlayerPrefs. In the global init
 * sequence, Setup shows the loading stage, loads every stored setting, sends the chosen language
 * on to localization and then reports its step ready, which lets ProcessingIniting move to the
 * next receiver. Later, SignalDataUpdate messages pick an action by tag and a setting by Name.
 * UpdateSettingsData reloads one field from PlayerPrefs, and SaveSettingsData writes one field or,
 * for "All", every field. ResetSettingsData with "All" reloads every field and drops unsaved
 * in-memory changes.
 */
using System;
using NORVOTEC.Data;
using QuickEngine.Extensions;

namespace NORVOTEC.Processings
{
    using Data;
    using NORVOTEC.Utils;
    using Signals;
    using UnityEngine;
    public class ProcessingDataSettings : ProcessingBase
        , IReceive<SignalDataUpdate>
        , IReceive<SignalGlobalInit>
    {
        public ProcessingDataSettings()
        {
            Debug.Log($"ProcessingDataSettings Constructor");
        }
        /// <summary>
        /// Fills DataGameSettings from PlayerPrefs and uses a default for each missing key:
        /// notification and message flags default to on, both volumes to 0.5, the language to the
        /// system's two-letter code, the FB id to "-1" and the login type to 0.
        /// </summary>
        private void UpdateData()
        {
            var defOS = LanguageHelper.Get2LetterISOCodeFromSystemLanguage();

            var dataSettings = Toolbox.Get<DataGameSettings>();
            // Flags are stored as ints and read back as true only when the stored value is 1, so 0
            // or any other number gives false.
            dataSettings.Notification = PlayerPrefs.GetInt("bNotification", 1) == 1;
            dataSettings.Message = PlayerPrefs.GetInt("bMessage", 1) == 1;
            dataSettings.VolumeMUSIC = PlayerPrefs.GetFloat("volumeMUSIC", 0.5f);
            dataSettings.VolumeFX = PlayerPrefs.GetFloat("volumeFX", 0.5f);
            // Lower-cased, so a stored or system code such as "EN" becomes "en", which is the form
            // Setup sends on to localization.
            dataSettings.Language = PlayerPrefs.GetString("sLanguage", defOS).ToLower();
            dataSettings.FBid = PlayerPrefs.GetString("sFBid", "-1");

            var logType = PlayerPrefs.GetInt("loginType", 0);
            // The stored int is cast straight to LoginType; 0 is used when no login type was
            // saved.
            dataSettings.loginType = (LoginType) logType;

            Toolbox.Get<DataGameSession>();
        }

        public void UpdateTimers()
        {
            Toolbox.Get<DataUserProfile>();
            Toolbox.Get<DataGameSession>();
        }
        /// <summary>
        /// Writes every setting back under the same keys UpdateData reads, so a save followed by a
        /// load gives back the same values.
        /// </summary>
        private void SaveData()
        {
            var dataSettings = Toolbox.Get<DataGameSettings>();
            PlayerPrefs.SetInt("bNotification", dataSettings.Notification.ToInt());
            PlayerPrefs.SetInt("bMessage", dataSettings.Message.ToInt());
            PlayerPrefs.SetFloat("volumeMUSIC", dataSettings.VolumeMUSIC);
            PlayerPrefs.SetFloat("volumeFX", dataSettings.VolumeFX);
            PlayerPrefs.SetString("sLanguage", dataSettings.Language);
            PlayerPrefs.SetString("sFBid", dataSettings.FBid);
            PlayerPrefs.SetInt("loginType", (int)dataSettings.loginType);

            var saveData = Toolbox.Get<DataGameSession>().stage;
        }
        /// <summary>
        /// Each tag has its own switch on arg.Name, and a Name with no matching case does nothing.
        /// </summary>
        public void HandleSignal(SignalDataUpdate arg)
        {
            var dataSettings = Toolbox.Get<DataGameSettings>();
            switch (arg.tag)
            {
                case Tag.UpdateSettingsData:
                    switch (arg.Name)
                    {
                        // Under UpdateSettingsData, "All" reloads nothing; a full reload goes
                        // through ResetSettingsData instead.
                        case "All":
                            break;
                        case "Notification":
                            dataSettings.Notification = PlayerPrefs.GetInt("bNotification", 1) == 1;
                            break;
                        case "Message":
                            dataSettings.Message = PlayerPrefs.GetInt("bMessage", 1) == 1;
                            break;
                        case "VolumeMUSIC":
                            // For a single-field reload, a missing volume key gives 1.
                            dataSettings.VolumeMUSIC = PlayerPrefs.GetFloat("volumeMUSIC", 1f);
                            break;
                        case "VolumeFX":
                            dataSettings.VolumeFX = PlayerPrefs.GetFloat("volumeFX", 1f);
                            break;
                        case "Language":
                            dataSettings.Language = PlayerPrefs.GetString("sLanguage", LanguageHelper.Get2LetterISOCodeFromSystemLanguage());
                            break;
                        case "FBid":
                            dataSettings.FBid = PlayerPrefs.GetString("sFBid", "-1");
                            break;
                    }
                    break;
                case Tag.SaveSettingsData:
                    switch (arg.Name)
                    {
                        case "All": // Update All...
                            SaveData();
                            break;
                        case "Notification":
                            PlayerPrefs.SetInt("bNotification", dataSettings.Notification.ToInt());
                            break;
                        case "Message":
                            PlayerPrefs.SetInt("bMessage", dataSettings.Message.ToInt());
                            break;
                        case "VolumeMUSIC":
                            PlayerPrefs.SetFloat("volumeMUSIC", dataSettings.VolumeMUSIC);
                            break;
                        case "VolumeFX":
                            PlayerPrefs.SetFloat("volumeFX", dataSettings.VolumeFX);
                            break;
                        case "Language":
                            PlayerPrefs.SetString("sLanguage", dataSettings.Language);
                            break;
                        case "FBid":
                            PlayerPrefs.SetString("sFBid", dataSettings.FBid);
                            break;
                        // Inventory is accepted here but writes nothing.
                        case "Inventory":
                            break;
                    }
                    break;
                case Tag.ResetSettingsData:
                    switch (arg.Name)
                    {
                        case "All": // Update All...
                            // Reloads every field from PlayerPrefs and replaces in-memory values
                            // that were never saved.
                            UpdateData();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Only the Setup tag of the global init signal starts this processing's part of the init
        /// sequence.
        /// </summary>
        public void HandleSignal(SignalGlobalInit arg)
        {
            switch (arg.tag)
            {
                case SignalGlobalInit.Tag.Setup:
                {
                    Setup();
                    break;
                }
            }
        }

        /// <summary>
        /// Order matters here. UpdateData runs before the localization signal, so the language sent
        /// is the one just read from PlayerPrefs. SetupFinish comes last, so ProcessingIniting
        /// advances only after the settings are loaded.
        /// </summary>
        void Setup()
        {
            Debug.Log($"ProcessingDataSettings Setup");
            // Shows the loading text for this stage, looked up by the key loading_stage_02.
            ProcessingSignals.Send(new SignalInitingChange
            {
                tag = SignalInitingChange.Tag.InitSequenceStart,
                Next = ProcessingLocalization.Default.GetLocalStringByName("loading_stage_02")
            });

            UpdateData();
            ProcessingSignals.Send(new SignalLocalizationsChange
            {
                tag = Tag.UpdateSettingsData,
                Name = Toolbox.Get<DataGameSettings>().Language.ToLower()
            });

            SetupFinish();
        }

        /// <summary>
        /// Reports an OK StepReady; ProcessingIniting answers by sending the progress and starting
        /// the next init step.
        /// </summary>
        void SetupFinish()
        {
            ProcessingSignals.Send(new SignalInitingReady
            {
                tag = SignalInitingReady.Tag.StepReady,
                state = SignalState.OK
            });
        }
    }
}
