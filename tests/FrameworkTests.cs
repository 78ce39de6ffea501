/*
 * Two framework checks on a booted world without the lobby: a localized popup relabels when the
 * language changes, and the game input turns a press followed by a release into a cancel of the
 * cell selection. Each test touches Toolbox.Instance first so that the processings exist before
 * any signal is sent.
 */
using System.Linq;
using NORVOTEC;
using NORVOTEC.Signals;
using NORVOTEC.UIActors.Popups;
using NORVOTEC.Data.Popup;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FrameworkTests
    {
        [Fact]
        public void LanguageSwitchRelabelsAndMissingKeyFallsBack()
        {
            World.Boot();
            // The toolbox makes the framework's processings, as the starter's first use of it does.
            _ = Toolbox.Instance;
            // StateSetup loads the localizations before the popup asks for its texts.
            ProcessingSignals.Send(new SignalLocalizationsChange { tag = Tag.StateSetup });
            // The popup is built inactive and its data set before SetActive(true); the title is
            // checked only after that activation.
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

            // The settings change names "FR", but the language is kept in lower case, and the open
            // popup relabels at once.
            ProcessingSignals.Send(new SignalLocalizationsChange { tag = Tag.UpdateSettingsData, Name = "FR" });

            Assert.Equal("fr", ProcessingLocalization.Default.Lang);
            Assert.Equal("Chargement", actor.dataPopup.title.text);
            // A key with no entry shows the key itself.
            Assert.Equal("no_such_key", actor.dataPopup.content.text);
        }

        [Fact]
        public void AMouseReleaseAfterAPressClearsTheCellSelection()
        {
            World.Boot();
            _ = Toolbox.Instance;
            // Made before the frames run, so it hears the signal sent on release.
            var cells = new Recorder<SignalDataUpdate>();
            // As a popup's Show makes it.
            Toolbox.Add<NORVOTEC.Game.ProcessingGameInput>().IsActive = true;
            // A press frame, then a release frame at the same spot; exactly one TapCancel for
            // Cells follows.
            Host.SetMouse(true, Vector2.zero);
            Host.RunFrame(Example.Game.FrameTime);
            Host.SetMouse(false, Vector2.zero);
            Host.RunFrame(Example.Game.FrameTime);
            Assert.Equal((Tag.TapCancel, "Cells"), (cells.Got.Single().tag, cells.Got.Single().Name));
        }
    }
}
