/*
 * Runs the options popup. The constructor looks up each widget by its scene path, loads language
 * icon prefabs, wires listeners, fills widgets from DataGameSettings and sets localized labels.
 * Slider and language changes write into DataGameSettings, push volumes to ProcessingSounds and
 * send SaveSettingsData signals; a language change also sends SignalLocalizationsChange. A
 * SignalUIChange StateChange named "OptionsON" refreshes and shows the popup, "OptionsOFF" hides
 * it, and the OK button sends OptionsOFF rather than hiding directly.
 */
using NORVOTEC.Data;
using NORVOTEC.Processings;
using NORVOTEC.Signals;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NORVOTEC.MainUI
{
    public class ProcessingSettings : ProcessingBase, ILocalization,
         IReceive<SignalUIChange>
    {
        /// <summary>
        /// _uiPopupsLayer is the whole options layer and _uiPopupPanel the popup inside it; showing
        /// and hiding always toggles both together.
        /// </summary>
        Transform _uiPopupsLayer;
        private Transform _uiPopupPanel;
        private TextMeshProUGUI _labelTitle;

        private Toggle _toggleFullScreen;
        private TextMeshProUGUI _toggleFullScreenLabel;

        private TextMeshProUGUI _labelTitleMusic;
        private TextMeshProUGUI _labelTitleSound;

        private Slider _sliderMusic;
        private Slider _sliderFX;

        private TextMeshProUGUI _labelTitleLanguage;
        private Transform _iconLang;
        private TextMeshProUGUI _labelLangIcon;
        private Button _buttonPrev;
        private Button _buttonNext;

        private Button _btnOK;
        private TextMeshProUGUI _labelBtnOK;

        private Button _btnCREDITS;
        private TextMeshProUGUI _labelBtnCREDITS;

        /// <summary>
        /// _languages maps an upper-case code, such as "EN" from a prefab named "lang_en", to the
        /// icon prefab that OnSwitchLanguage instantiates; _langCodes holds the same codes in load
        /// order.
        /// </summary>
        Dictionary<string, GameObject> _languages;
        List<string> _langCodes;
        private TextMeshProUGUI _labelVersion;

        public ProcessingSettings()
        {
            Debug.Log("ProcessingSettings :ProcessingSettings");

            _languages = new Dictionary<string, GameObject>();
            _langCodes = new List<string>();
            SetupUI();
        }

        void SetupUI()
        {
            Debug.Log("ProcessingSettings :SetupUI");

            _uiPopupsLayer = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - Options/");
            _uiPopupPanel = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - Options/PopupOptions");

            string path = "[UI]/MasterCanvas/ResizebleCanvas/UIE - Options/PopupOptions/Popup/PanelBG";
            _btnOK = ProcessingScene.Default.Get(path + "/Buttons/ButtonOK").GetComponent<Button>();
            _btnOK.onClick.AddListener(OnBtnClose);

            _labelBtnOK = ProcessingScene.Default.Get(path + "/Buttons/ButtonOK/label").GetComponent<TextMeshProUGUI>();

            _btnCREDITS = ProcessingScene.Default.Get(path + "/Buttons/ButtonCredits").GetComponent<Button>();
            _labelBtnCREDITS = ProcessingScene.Default.Get(path + "/Buttons/ButtonCredits/label").GetComponent<TextMeshProUGUI>();

            _labelTitle = ProcessingScene.Default.Get(path + "/Title/label").GetComponent<TextMeshProUGUI>();
            _labelVersion = ProcessingScene.Default.Get(path + "/Label_version").GetComponent<TextMeshProUGUI>();

            DataGameSession session = Toolbox.Get<DataGameSession>();
            Transform langBlock = ProcessingScene.Default.Get(path + "/block_lang");
            // The language block is shown or hidden from the session flag, but its widgets are
            // still looked up and wired either way.
            if (!session.bShowLangSwitch)
            {
                langBlock.gameObject.SetActive(false);
            }
            else
            {
                langBlock.gameObject.SetActive(true);
            }

            _labelTitleLanguage = ProcessingScene.Default.Get(path + "/block_lang/label").GetComponent<TextMeshProUGUI>();
            _iconLang = ProcessingScene.Default.Get(path + "/block_lang/lang_icon");
            _labelLangIcon = ProcessingScene.Default.Get(path + "/block_lang/label_lang").GetComponent<TextMeshProUGUI>();
            _buttonNext = ProcessingScene.Default.Get(path + "/block_lang/ButtonNext").GetComponent<Button>();

            // fetch languages
            GameObject[] langIcons = Resources.LoadAll<GameObject>("Prefab/UI/language");
            if (langIcons != null && langIcons.Length > 0)
            {
                // Only prefabs whose name contains "lang_" count, and Substring(5) drops the first
                // five characters, so "lang_de" becomes "DE". Two prefabs giving the same code
                // would make Dictionary.Add throw.
                for (int i = 0; i < langIcons.Length; i++)
                {
                    string langname = langIcons[i].name;
                    if (langname.Contains("lang_"))
                    {
                        string lang = langname.Substring(5).ToUpper();
                        _langCodes.Add(lang);
                        _languages.Add(lang, langIcons[i]);
                    }
                }
            }
            // Direction 0 reapplies the current language: it builds the icon, writes Language back
            // to settings, sends the save and localization signals and also plays the tap sound
            // during setup. It must come after the prefab load and after _iconLang and
            // _labelLangIcon are found.
            OnSwitchLanguage(0);

            _labelTitleMusic = ProcessingScene.Default.Get(path + "/block_audio/Slider_Music/label").GetComponent<TextMeshProUGUI>();
            _labelTitleSound = ProcessingScene.Default.Get(path + "/block_audio/Slider_Sound/label").GetComponent<TextMeshProUGUI>();

            _sliderMusic = ProcessingScene.Default.Get(path + "/block_audio/Slider_Music").GetComponent<Slider>();
            _sliderFX = ProcessingScene.Default.Get(path + "/block_audio/Slider_Sound").GetComponent<Slider>();

            _toggleFullScreen = ProcessingScene.Default.Get(path + "/Toggle_FullScreen").GetComponent<Toggle>();
            _toggleFullScreenLabel = ProcessingScene.Default.Get(path + "/Toggle_FullScreen/label").GetComponent<TextMeshProUGUI>();

            // Listeners are attached before UpdateView, so assigning slider and toggle values
            // there fires the handlers whenever a value differs from the widget's current one,
            // writing the same values back to settings and sending save signals.
            AddListeners();
            UpdateView();
            UpdateLocalization();
        }


        /// <summary>
        /// OK does not hide the popup itself; it sends OptionsOFF, which this class receives in
        /// HandleSignal, so any other receiver of that signal also sees the close.
        /// </summary>
        void OnBtnClose()
        {
            Debug.Log("ProcessingSettings OnBtnClose");

            ProcessingSignals.Send(new SignalSoundFX() { tag = SignalSoundFX.Tag.PlaySFX, Name = "ButtonTap" });
            ProcessingSignals.Send(new SignalUIChange() { tag = Tag.StateChange, Name = "OptionsOFF" });
        }

        void AddListeners()
        {
            // The lambdas ignore the passed value and hand the handler the Slider or Toggle
            // itself, which it reads again.
            _sliderMusic.onValueChanged.AddListener((a) => OnMusicValueChanged(_sliderMusic));
            _sliderFX.onValueChanged.AddListener((a) => OnSoundValueChanged(_sliderFX));

            // Each click moves one step forward through ProcessingLocalization.Default.Langs,
            // wrapping from the last language back to the first.
            _buttonNext.onClick.AddListener(() => OnSwitchLanguage(1));
            _toggleFullScreen.onValueChanged.AddListener((a) => OnToggleFullScreen(_toggleFullScreen));
        }

        void OnSwitchLanguage(int direction)
        {
            Debug.Log("ProcessingSettings :OnSwitchLanguage " + direction);

            ProcessingSignals.Send(new SignalSoundFX() { tag = SignalSoundFX.Tag.PlaySFX, Name = "ButtonTap" });

            List<string> langList = ProcessingLocalization.Default.Langs;
            string currentLang = ProcessingLocalization.Default.Lang;
            // IndexOf gives -1 when the current language is not in the list. With three languages,
            // current at index 2 and direction 1 gives 3, which wraps to 0; current missing and
            // direction 0 gives -1, which wraps to 2, the last.
            int newLangID = langList.IndexOf(currentLang) + direction;
            if (newLangID < 0)
            {
                newLangID = langList.Count - 1;
            }

            if (newLangID >= langList.Count)
            {
                newLangID = 0;
            }
            // The upper-cased code must be a key in _languages, so a "lang_" prefab must exist for
            // every entry in Langs or the lookup below throws KeyNotFoundException. An empty Langs
            // list leaves the index at -1 and the indexer throws.
            string newLang = langList[newLangID].ToUpper();
            Debug.Log("ProcessingSettings : switch from " + currentLang + " to " + newLang);

            // Object.Destroy takes effect at the end of the frame, so the old icon is still a
            // child while the new one is instantiated, and for one frame both sit under _iconLang.
            ClearChilds(_iconLang);
            Object.Instantiate(_languages[newLang], _iconLang);

            DataGameSettings settings = Toolbox.Get<DataGameSettings>();
            settings.Language = newLang;
            _labelLangIcon.text = newLang;
            ProcessingSignals.Send(new SignalDataUpdate() { tag = Tag.SaveSettingsData, Name = "Language" });
            // SignalLocalizationsChange carries the new code in Name with the UpdateSettingsData
            // tag; this class's own labels are not refreshed directly here.
            ProcessingSignals.Send(new SignalLocalizationsChange() { tag = Tag.UpdateSettingsData, Name = newLang });
        }

        void ClearChilds(Transform target)
        {
            foreach (Transform child in target)
            {
                Object.Destroy(child.gameObject);
            }
        }

        void OnMusicValueChanged(Slider change)
        {
            DataGameSettings settings = Toolbox.Get<DataGameSettings>();
            // The slider value goes unscaled into settings and into the live ProcessingSounds
            // volume; the Name in the save signal names the changed field.
            settings.VolumeMUSIC = change.value;
            Toolbox.Get<ProcessingSounds>().MusicVolume = change.value;

            ProcessingSignals.Send(new SignalDataUpdate() { tag = Tag.SaveSettingsData, Name = "VolumeMUSIC" });
        }

        void OnSoundValueChanged(Slider change)
        {
            DataGameSettings settings = Toolbox.Get<DataGameSettings>();
            settings.VolumeFX = change.value;
            Toolbox.Get<ProcessingSounds>().SoundVolume = change.value;

            ProcessingSignals.Send(new SignalDataUpdate() { tag = Tag.SaveSettingsData, Name = "VolumeFX" });
        }

        void OnToggleFullScreen(Toggle value)
        {
            // Applied at once through Unity's Screen API and not stored in DataGameSettings, which
            // is why UpdateView reads the toggle state back from Screen.fullScreen.
            Screen.fullScreen = value.isOn;
        }

        void UpdateView()
        {
            DataGameSettings settings = Toolbox.Get<DataGameSettings>();
            _sliderMusic.value = settings.VolumeMUSIC;
            _sliderFX.value = settings.VolumeFX;

            _toggleFullScreen.isOn = Screen.fullScreen;
            _labelLangIcon.text = settings.Language;
            // The language label shows the stored code, not a localized name.
            _labelVersion.text = "Build v" + Application.version;
        }

        public void UpdateLocalization()
        {
            _labelTitle.text = ProcessingLocalization.Default.GetLocalStringByName("title_options");


            _labelTitleLanguage.text = ProcessingLocalization.Default.GetLocalStringByName("settings_lng");
            _labelTitleMusic.text = ProcessingLocalization.Default.GetLocalStringByName("settings_music_vol");
            _labelTitleSound.text = ProcessingLocalization.Default.GetLocalStringByName("settings_sound_vol");
            _toggleFullScreenLabel.text = ProcessingLocalization.Default.GetLocalStringByName("settings_fullscreen");
            _labelBtnOK.text = ProcessingLocalization.Default.GetLocalStringByName("ok");
            _labelBtnCREDITS.text = ProcessingLocalization.Default.GetLocalStringByName("credits");
        }

        public void HandleSignal(SignalUIChange arg)
        {
            switch (arg.tag)
            {
                case Tag.StateChange:
                    {
                        if (arg.Name == "OptionsON")
                        {
                            // UpdateView runs before showing, so the popup reflects settings
                            // changed since setup. Other names, and tags other than StateChange,
                            // are ignored.
                            UpdateView();

                            _uiPopupsLayer.gameObject.SetActive(true);
                            _uiPopupPanel.gameObject.SetActive(true);
                        }
                        else if (arg.Name == "OptionsOFF")
                        {
                            _uiPopupsLayer.gameObject.SetActive(false);
                            _uiPopupPanel.gameObject.SetActive(false);
                        }


                    }
                    break;
            }
        }
    }
}
