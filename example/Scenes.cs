// The host's part: the objects of the two scenes, built at run time in their plainest form
// where Unity would load the scene files, with the prefabs and data assets their inspectors
// point at. Paths and components are the ones the game's scripts look up.
using System;
using System.Collections.Generic;
using System.Linq;
using NORVOTEC;
using NORVOTEC.Data;
using NORVOTEC.Data.Popup;
using NORVOTEC.Data.Solitaire;
using NORVOTEC.Data.Tooltips;
using NORVOTEC.Princess;
using NORVOTEC.Princess.Data;
using NORVOTEC.Solitaire.Data;
using NORVOTEC.Starters;
using NORVOTEC.UIActors.Popups;
using NORVOTEC.UIActors.Slider;
using NORVOTEC.UIActors.Solitaire;
using NORVOTEC.UIActors.Tooltips;
using Opencoding.Console;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Tooltip = Unitycoding.UIWidgets.Tooltip;

namespace Example
{
    /// <summary>
    /// Builds the objects of the two scenes by path, so the same path always reaches the same
    /// object. Start builds the first scene, with the objects kept across loads, the mixer and the
    /// session asset. Lobby builds the lobby's layers and hides most of them once their children
    /// exist. Mixer is the one piece of shared state: Start replaces it and Game.Show reads its
    /// parameters.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// The trailing slash lets names be appended straight on; Node drops the empty last entry,
        /// so Size(UI, ...) reaches MasterCanvas itself.
        /// </summary>
        private const string UI = "[UI]/MasterCanvas/";
        private const string Canvas = UI + "ResizebleCanvas/";
        /// <summary>
        /// One entry per location. The index is the chapter's Number and the session's stage, and
        /// Lobby lists the same names in the same order, so the indices line up.
        /// </summary>
        private static readonly string[] Locations = { "Location_01", "Location_02" };

        public static AudioMixer Mixer;

        /// <summary>
        /// Each scene name is handed to Host.RegisterScene together with the method that builds
        /// that scene.
        /// </summary>
        public static void Register()
        {
            Host.RegisterScene("sceneStart", Start);
            Host.RegisterScene("sceneLobby", Lobby);
        }

        /// <summary>
        /// Keep marks the camera, sound objects, GameMaster and Console with DontDestroyOnLoad; the
        /// [UI] objects and Starter built here are not marked.
        /// </summary>
        public static void Start()
        {
            Keep(Node("Main Camera", typeof(Camera))).tag = "MainCamera";
            Mixer = new AudioMixer("Master");
            // All three parameters start at 0, and Game.Show prints them with these exact names.
            foreach (string parameter in new[] { "musicVolume", "ambientValume", "sfxVolume" }) Mixer.ExposeParameter(parameter, 0f);
            var sound = Keep(Node("SoundManager"));
            // One object holds two sources, one for the Music group and one for the Ambient group.
            // GetComponents returns both, so Show can list each source that is playing.
            sound.AddComponent<AudioSource>().outputAudioMixerGroup = Mixer.AddGroup("Music");
            sound.AddComponent<AudioSource>().outputAudioMixerGroup = Mixer.AddGroup("Ambient");
            Keep(Node("SfxManager", typeof(AudioSource))).GetComponent<AudioSource>().outputAudioMixerGroup = Mixer.AddGroup("SFX");
            Keep(Node("GameMaster", typeof(GameMaster)));
            Keep(Node("Console", typeof(DebugConsole), typeof(ConsoleStageCommand)));

            // The path starts with "[UI]", so [UI] and MasterCanvas get a RectTransform, which
            // Size needs. Game.Resize later sets this same object to the window size.
            Size(UI, 1920, 1080);
            Size(UI + "logo", 600, 300, typeof(Image)).SetActive(false);
            // The layer is hidden before its children are made. Node still finds it by name and
            // builds under it, but Game.Objects skips its whole subtree until it is shown.
            Node(UI + "UIE - Loading").SetActive(false);
            Label(UI + "UIE - Loading/Label_loading");
            Node(UI + "UIE - Loading/loadingBarImage", typeof(Image));
            Label(UI + "UIE - Loading/Label_text");

            var sounds = ScriptableObject.CreateInstance<DataSoundsList>();
            foreach (string name in new[] { "ButtonTap", "Win" }) sounds.SFX.Add(new AudioSFX { Name = name, sfx = new AudioClip(name) });
            // The data list is built in this order: session, settings, sounds, profile.
            Node("Starter", typeof(StarterInit)).GetComponent<StarterInit>().data = new List<DataGame>
            {
                Session(), ScriptableObject.CreateInstance<DataGameSettings>(), sounds, ScriptableObject.CreateInstance<DataUserProfile>()
            };
        }

        /// <summary>
        /// The session asset: the prefabs it names, the three booster meters, a chapter per
        /// location with a hand per board.
        /// </summary>
        private static DataGameSession Session()
        {
            var session = ScriptableObject.CreateInstance<DataGameSession>();

            // Deck.MakeObjects parents its card buttons under board, so the prefab's Deck must
            // have that child assigned before the prefab is used.
            var deck = Host.NewPrefab("DeckPrefab");
            var table = Child(deck, "Deck", typeof(Deck)).GetComponent<Deck>();
            table.board = Child(table.gameObject, "board").transform;
            session.deckPrefab = deck;

            var player = Host.NewPrefab("ButtonPlayer");
            Child(player, "label", typeof(TextMeshProUGUI));
            // The prefab's "label" child lets Game.Find match the button by its label text, for
            // example "click Alice" for a player named that. The delete button reads "X" through
            // its own label child.
            Child(player, "select", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>().text = "*";
            Child(Child(player, "delete", typeof(Button)), "label", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>().text = "X";
            // Add puts the Button on first and ButtonPlayerSelect last, so the Button already
            // exists when the select component is added.
            var select = Add<ButtonPlayerSelect>(player, typeof(Button));
            select.labelName = player.transform.Find("label").GetComponent<TextMeshProUGUI>();
            select.select = player.transform.Find("select").gameObject;
            select.delete = player.transform.Find("delete").GetComponent<Button>();
            session.buttonPlayer = player;

            session.buttonPrefab = Host.NewPrefab("ButtonGame");
            Add<ButtonGameLink>(session.buttonPrefab, typeof(Image), typeof(Button));

            // There is one prefab per star count from 0 to 3, the range Deck.EndHand gives. They
            // are added in order, so the list index equals the star count.
            for (int stars = 0; stars < 4; stars++)
            {
                var result = Host.NewPrefab("Result_" + stars);
                // The type is fully qualified because Canvas in this class is the path string
                // constant.
                var anim = Add<DataHackResultAnim>(result, typeof(Animator), typeof(UnityEngine.Canvas));
                anim.label = Child(result, "label", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
                anim.locString = "result_" + stars;
                session.resultPrefab.Add(result);
            }

            // The pairs are in the same order as Booster_01..03 in GameField: sword, lockpick,
            // then shuffle.
            foreach (var (name, target) in new[] { ("sword", 5), ("lockpick", 8), ("shuffle", 10) })
            {
                session.listGameBoosters.Add(new DataGameBooster { Name = name, targetScore = target });
            }

            for (int stage = 0; stage < Locations.Length; stage++)
            {
                // A location's hand count comes from its asset's boards_preferences. Deck.Init
                // reads boards_preferences[session.level] and Deck.EndHand writes Hands[level], so
                // a hand's index must match its board's index.
                int boards = Resources.Load<DataLocationSO>("Data/Solitaire/Locations/" + Locations[stage]).location.boards_preferences.Count;
                // For example, a location with 3 boards gets hands named "Hand 1" to "Hand 3",
                // with Number 0 to 2.
                session.listChapters.Add(new DataChapter
                {
                    Name = Locations[stage], Number = stage,
                    Hands = Enumerable.Range(0, boards).Select(i => new DataHand { Name = "Hand " + (i + 1), Number = i }).ToList()
                });
            }

            return session;
        }

        /// <summary>
        /// Nothing here is kept with DontDestroyOnLoad. The build order sets hierarchy order, which
        /// decides the order of Show's lines and which object Find takes first when a name occurs
        /// more than once, as ButtonOK does.
        /// </summary>
        public static void Lobby()
        {
            Size(UI, 1920, 1080);
            Size(UI + "Background", 1920, 1080);
            Size(Canvas, 1920, 1080);
            Size(Canvas + "LocationBG", 1920, 1080);
            Node(Canvas + "shadow_blur").SetActive(false);
            Node(Canvas + "Tooltip", typeof(Tooltip)).SetActive(false);

            var story = Node(Canvas + "UIE - Story", typeof(AnimStoryReset));
            // The story reset component gets one animator, intro, which also carries the story
            // controller.
            story.GetComponent<AnimStoryReset>().animations = new List<Animator> { Node(Canvas + "UIE - Story/intro", typeof(Animator), typeof(AnimStoryController)).GetComponent<Animator>() };
            story.SetActive(false);

            const string bottom = Canvas + "UIE - Lobby/Location_Canvas/PanelBottom/";
            Size(Canvas + "UIE - Lobby/Location_Canvas", 1920, 1080);
            // The last name goes through a subfolder; Node makes Panel_Welcome on the way.
            Buttons(bottom, "ButtonSettings", "ButtonPlay", "ButtonMoreGames", "ButtonExit", "Panel_Welcome/ButtonChangePlayer");
            Label(bottom + "Panel_Welcome/label");

            const string options = Canvas + "UIE - Options/PopupOptions/Popup/PanelBG/";
            Node(Canvas + "UIE - Options").SetActive(false);
            Buttons(options, "Buttons/ButtonOK", "Buttons/ButtonCredits", "block_lang/ButtonNext");
            // The slider labels are made before the sliders themselves. Node then adds a Slider to
            // the existing Slider_Music and Slider_Sound objects instead of making new ones.
            Labels(options, "Title/label", "Label_version", "block_lang/label", "block_lang/label_lang", "block_audio/Slider_Music/label",
                "block_audio/Slider_Sound/label", "Toggle_FullScreen/label");
            Node(options + "block_lang/lang_icon");
            Node(options + "block_audio/Slider_Music", typeof(Slider));
            Node(options + "block_audio/Slider_Sound", typeof(Slider));
            Node(options + "Toggle_FullScreen", typeof(Toggle));

            Label(Canvas + "UIE - Paused/WaitPopup/Content/label");

            // Popup makes "Title/label" a plain label, since the part ends in "label", and makes
            // "ButtonOK" a button with a label child.
            Popup("UIE - ChangePlayer", "Title/label", "ButtonOK");
            Node(Canvas + "UIE - ChangePlayer/Popup/PanelBG/Panel");
            Popup("UIE - Rename", "Title/label", "Buttons/ButtonYes", "Buttons/ButtonNo");
            Node(Canvas + "UIE - Rename/Popup/PanelBG/InputField", typeof(TMP_InputField));
            Popup("UIE - Ask", "Title/label", "Buttons/ButtonYes", "Buttons/ButtonNo");
            Label(Canvas + "UIE - Ask/Popup/PanelBG/Content");

            const string main = Canvas + "UIE - StoryTale/main/";
            Node(Canvas + "UIE - StoryTale").SetActive(false);
            foreach (string side in new[] { "left", "right" })
            {
                var popup = Node(main + "StoryTale_Panel_" + side + "/popup", typeof(UIActorPopup));
                // The popup's data holds the same label components that sit under popup/title and
                // popup/content.
                popup.GetComponent<UIActorPopup>().dataPopup = new DataPopup { title = Label(main + "StoryTale_Panel_" + side + "/popup/title"), content = Label(main + "StoryTale_Panel_" + side + "/popup/content") };
                Node(main + "Pers_" + side);
            }
            // ButtonOver gets no label child, unlike the buttons made through Buttons, so Find can
            // match it only by its path.
            Node(main + "ButtonOver", typeof(Button));
            Buttons(main, "ButtonSkip");

            Node(Canvas + "UIE - MoreGames").SetActive(false);
            Node(Canvas + "UIE - MoreGames/Popup/PanelBG/Panel");
            Buttons(Canvas + "UIE - MoreGames/Popup/", "ButtonOK");

            GameField();
            Popup("UIE - PausePopup", "Title/label", "Buttons/ButtonResume", "Buttons/ButtonOptions", "Buttons/ButtonHowToPlay", "Buttons/ButtonQuitHand");
            Result();
            HowToPlay();
            Node(Canvas + "UIE - PopupSelectLocation/Panel_Levels_Select");
            // The child is made first and the layer is hidden afterwards; the two orders end in
            // the same hierarchy.
            Node(Canvas + "UIE - PopupSelectLocation").SetActive(false);

            var locations = ScriptableObject.CreateInstance<DataGameLocations>();
            locations.prefabKey = Host.NewPrefab("CursorKey");
            locations.prefabAxe = Host.NewPrefab("CursorAxe");
            locations.prefabSword = Host.NewPrefab("CursorSword");
            locations.prefabLobby = Host.NewPrefab("LobbyBackdrop");
            locations.stringLocations = Locations.ToList();
            // Gives one slot per location, so the list's indices match stringLocations and the
            // session's chapters.
            locations.dataLocations = Locations.Select(l => (DataLocationSO) null).ToList();
            Node("Starter", typeof(StarterLobby)).GetComponent<StarterLobby>().dataGameLocations = locations;
        }

        /// <summary>
        /// The game field: the three boosters, each with an info button showing its tooltip, the
        /// particles and the menu button.
        /// </summary>
        private static void GameField()
        {
            const string screen = Canvas + "UIE - GameField/GameScreen/";
            Node(Canvas + "UIE - GameField/Field");
            // Node has already given this [UI] object a RectTransform, and the component loop
            // skips types that are already present.
            Node(Canvas + "UIE - GameField/CursorArea", typeof(RectTransform));
            var tooltip = Host.NewPrefab("TooltipTemplate");
            Child(Child(tooltip, "bg"), "label", typeof(TextMeshProUGUI));
            // The two arrays run in parallel with index i. For example, Booster_01 is destroy_one
            // with tooltip_sword, and Booster_03 is shuffle with tooltip_shuffle.
            var boosters = new[] { DataBoosterOnScreen.TypeBonus.destroy_one, DataBoosterOnScreen.TypeBonus.destroy_some_card, DataBoosterOnScreen.TypeBonus.shuffle };
            string[] tips = { "tooltip_sword", "tooltip_lockpick", "tooltip_shuffle" };
            for (int i = 0; i < 3; i++)
            {
                string path = screen + "Booster_0" + (i + 1);
                var booster = Node(path, typeof(Button), typeof(UIActorBoosterOnScreen)).GetComponent<UIActorBoosterOnScreen>();
                // Each booster's data points at its own Button, fill and crystal objects. Its
                // index is i, and its target score is 1.
                booster.dataBooster = new DataBoosterOnScreen
                {
                    btn = booster.GetComponent<Button>(), fillBg = Node(path + "/fill", typeof(PolyImage)).GetComponent<PolyImage>(),
                    cristal_on = Node(path + "/cristal_on").transform, targetScore = 1, index = i, bonusType = boosters[i]
                };
                Node(screen + "Info_0" + (i + 1), typeof(Button), typeof(UIActorTooltip)).GetComponent<UIActorTooltip>().dataTooltip =
                    new DataTooltip { template = tooltip.transform, label = tips[i] };
            }
            Node(screen + "Particles", typeof(PartclesPlay)).GetComponent<PartclesPlay>().systems =
                new List<ParticleSystem> { Node(screen + "Particles/sparks", typeof(ParticleSystem)).GetComponent<ParticleSystem>() };
            Buttons(screen, "Menu");
            // The whole field is hidden only after everything under it has been built.
            Node(Canvas + "UIE - GameField").SetActive(false);
        }

        /// <summary>
        /// The result popup: its title, buttons, score lines and the chapter's ten rows.
        /// </summary>
        private static void Result()
        {
            const string popup = Canvas + "UIE - Result/Popup/";
            // The popup's name makes its layer, title and buttons, and the next line adds
            // StarsAnim under the same Popup object.
            Popup("UIE - Result", "Title/label", "Buttons/ButtonRetry", "Buttons/ButtonNext");
            Node(popup + "StarsAnim");
            var data = new DataPopupResult
            {
                resultRow = Enumerable.Range(0, 10).Select(i => new ResultRow
                {
                    title = Label(popup + "PanelBG/Rows/row_" + i), perfect = Node(popup + "PanelBG/Rows/row_" + i + "/perfect"), stars = Node(popup + "PanelBG/Rows/row_" + i + "/stars")
                }).ToList(),
                prefabMarkV = Host.NewPrefab("MarkV"), prefabMarkX = Host.NewPrefab("MarkX"),
                prefabStar1 = Host.NewPrefab("Star1"), prefabStar2 = Host.NewPrefab("Star2"), prefabStar3 = Host.NewPrefab("Star3"),
                titleScore = Label(popup + "PanelBG/Score/title"), valueScore = Label(popup + "PanelBG/Score/value"),
                titleMultiplier = Label(popup + "PanelBG/Multiplier/title"), valueMultiplier = Label(popup + "PanelBG/Multiplier/value"),
                titleBonus = Label(popup + "PanelBG/Bonus/title"), valueBonus = Label(popup + "PanelBG/Bonus/value"),
                titleScoreResult = Label(popup + "PanelBG/Total/title"), valueScoreScore = Label(popup + "PanelBG/Total/value"),
                titleScoreChapter = Label(popup + "PanelBG/Chapter/title"), valueScoreChapter = Label(popup + "PanelBG/Chapter/value"),
                valuePickableItem = Label(popup + "PanelBG/Item/value")
            };
            // Node returns the existing Popup object and adds the result component to it without
            // rebuilding anything.
            Node(Canvas + "UIE - Result/Popup", typeof(UIActorPopupResult)).GetComponent<UIActorPopupResult>().dataPopupResult = data;
        }

        /// <summary>
        /// How to play: three pages, each a text, with OK, next and previous.
        /// </summary>
        private static void HowToPlay()
        {
            const string path = Canvas + "UIE - HowToPlay/";
            // The buttons are made first, so Node(path + "ButtonOK") further down returns those
            // objects, and their Button components are already there.
            Buttons(path, "ButtonOK", "ButtonNext", "ButtonPrev");
            // Pages 1 to 3 each have a template and one text label whose content id is howto_1 to
            // howto_3.
            var pages = Enumerable.Range(1, 3).Select(i => new Page
            {
                template = Node(path + "page_" + i).transform,
                contents = new List<PageContent> { new PageContent { content_id = "howto_" + i, content = Label(path + "page_" + i + "/text") } }
            }).ToList();
            Node(path, typeof(UIActorsPageSlider)).GetComponent<UIActorsPageSlider>().dataPageSlider = new DataPageSlider
            {
                btnOk = Node(path + "ButtonOK").GetComponent<Button>(), btnNext = Node(path + "ButtonNext").GetComponent<Button>(),
                btnPrev = Node(path + "ButtonPrev").GetComponent<Button>(), pages = pages
            };
            Node(path).SetActive(false);
        }

        /// <summary>
        /// A popup layer, hidden, with its labels and buttons under Popup/PanelBG.
        /// </summary>
        private static void Popup(string name, params string[] parts)
        {
            // Every part sits under Popup/PanelBG. The layer itself is hidden as soon as it
            // exists.
            string panel = Canvas + name + "/Popup/PanelBG/";
            Node(Canvas + name).SetActive(false);
            foreach (string part in parts)
            {
                // For example, "Buttons/ButtonYes" becomes a button at PanelBG/Buttons/ButtonYes
                // with a label child.
                if (part.EndsWith("label")) Label(panel + part);
                else Buttons(panel, part);
            }
        }

        private static void Buttons(string parent, params string[] names)
        {
            foreach (string name in names)
            {
                Node(parent + name, typeof(Button));
                Label(parent + name + "/label");
            }
        }

        private static void Labels(string parent, params string[] names)
        {
            foreach (string name in names) Label(parent + name);
        }

        /// <summary>
        /// Calling this twice with the same path returns the same component, because Node adds a
        /// type only when it is missing.
        /// </summary>
        private static TextMeshProUGUI Label(string path)
        {
            return Node(path, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        }

        /// <summary>
        /// The path must lie under [UI]. Only those objects get a RectTransform, and GetComponent
        /// would otherwise return nothing.
        /// </summary>
        private static GameObject Size(string path, float width, float height, params Type[] components)
        {
            var go = Node(path, components);
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
            return go;
        }

        private static GameObject Keep(GameObject go)
        {
            UnityEngine.Object.DontDestroyOnLoad(go);
            return go;
        }

        /// <summary>
        /// The object at a path from a root, made with its parents where missing (under [UI]
        /// with a RectTransform), with the components given.
        /// </summary>
        private static GameObject Node(string path, params Type[] components)
        {
            // For example, "[UI]/MasterCanvas/logo" first looks for a root named [UI] among
            // Host.Roots, then for MasterCanvas under it, then logo. Any part that is missing is
            // created under the part before it.
            Transform current = null;
            foreach (string name in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                // A root is matched by its name, and the first root with that name wins; deeper
                // parts are looked up with Transform.Find under the current object.
                Transform next = current ? current.Find(name) : Host.Roots.FirstOrDefault(r => r.name == name)?.transform;
                if (!next)
                {
                    next = new GameObject(name).transform;
                    // The current transform is null for the first part, so that new object stays a
                    // root.
                    next.SetParent(current, false);
                    // This holds for every part created on a [UI] path, the [UI] root included.
                    // The RectTransform takes the place of the plain Transform, so next is
                    // reassigned to it.
                    if (path.StartsWith("[UI]")) next = next.gameObject.AddComponent<RectTransform>();
                }
                current = next;
            }
            foreach (Type type in components)
            {
                // The check keeps repeated calls on one path from stacking copies of a component.
                if (!current.GetComponent(type)) current.gameObject.AddComponent(type);
            }
            return current.gameObject;
        }

        private static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            // Unlike Node, this always makes a new object, even beside one with the same name, and
            // adds every component it is given. That suits building prefabs piece by piece.
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            foreach (Type type in components) go.AddComponent(type);
            return go;
        }

        private static T Add<T>(GameObject go, params Type[] components) where T : Component
        {
            // The listed components go on first, and T goes on last.
            foreach (Type type in components) go.AddComponent(type);
            return go.AddComponent<T>();
        }
    }
}
