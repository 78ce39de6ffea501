using NORVOTEC;
using NORVOTEC.Data;
using NORVOTEC.Processings;
using NORVOTEC.Signals;
using NORVOTEC.UIActors.Popups;
using NORVOTEC.Data.Popup;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

namespace Tests
{
    public class FrameworkTests
    {
        [Fact]
        public void InitStepsRunOneAtATimeUntilFinish()
        {
            World.Boot();
            World.Asset<DataGameSettings>();
            World.Asset<DataGameSession>();
            World.Asset<DataSoundsList>();
            var mixer = new AudioMixer("Master");
            var sound = new GameObject("SoundManager");
            sound.AddComponent<AudioSource>().outputAudioMixerGroup = mixer.AddGroup("Music");
            sound.AddComponent<AudioSource>().outputAudioMixerGroup = mixer.AddGroup("Ambient");
            new GameObject("SfxManager").AddComponent<AudioSource>().outputAudioMixerGroup = mixer.AddGroup("SFX");
            ProcessingSignals.Send(new SignalLocalizationsChange { tag = 209 });
            var changes = new Recorder<SignalInitingChange>();

            Toolbox.Add<ProcessingIniting>();
            ProcessingSignals.Send(new SignalInitingReady { tag = 209 });

            // Each step names its stage, then reports: 1 of 2, 2 of 2, then Finish.
            var got = changes.Got;
            Assert.Equal(new[] { 207, 204, 207, 204, 204 }, got.ConvertAll(c => c.tag).ToArray());
            Assert.Equal("Settings", got[0].Next);
            Assert.Equal(0.5f, got[1].progress);
            Assert.Equal("Sounds", got[2].Next);
            Assert.Equal(1f, got[3].progress);
            Assert.Equal(("Finish", 1f), (got[4].Next, got[4].progress));
        }

        [Fact]
        public void LanguageSwitchRelabelsAndMissingKeyFallsBack()
        {
            World.Boot();
            ProcessingSignals.Send(new SignalLocalizationsChange { tag = 209 });
            var popup = new GameObject("popup");
            popup.SetActive(false);
            var actor = popup.AddComponent<UIActorsPopupLocalize>();
            actor.dataPopup = new DataPopup
            {
                title = new GameObject("title").AddComponent<TextMeshProUGUI>(), locTitle = "loading",
                content = new GameObject("content").AddComponent<TextMeshProUGUI>(), locContent = "no_such_key"
            };
            popup.SetActive(true);
            Assert.Equal("Loading", actor.dataPopup.title.text);

            ProcessingSignals.Send(new SignalLocalizationsChange { tag = 403, Name = "FR" });

            Assert.Equal("fr", ProcessingLocalization.Default.Lang);
            Assert.Equal("Chargement", actor.dataPopup.title.text);
            Assert.Equal("no_such_key", actor.dataPopup.content.text);
        }
    }
}
