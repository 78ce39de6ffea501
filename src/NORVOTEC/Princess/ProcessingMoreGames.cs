/*
 * Shows a panel of links to other games, built from a promo XML list that is downloaded at startup
 * or when the panel is first opened. Setup reads an optional server address from config.ini and
 * starts the Load coroutine. Load fetches the XML and picks up to nine entries for the configured
 * portal and language. It then downloads each entry's image, trying JPEG first and PNG second,
 * stores the results in DataGameSession.gameDefinitions and sets isReady. SetupFinish then sends
 * MoreGamesON, which HandleSignal answers by building one button tile per image in NewTiles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using NORVOTEC.Data;
using NORVOTEC.Signals;
using UnityEngine;
using UnityEngine.UI;

namespace NORVOTEC.Princess
{
    public class ProcessingMoreGames : ProcessingBase, IReceive<SignalUIChange>, IReceive<SignalGlobalInit>
    {
        /// <summary>
        /// Set to true only by Load, and only once at least one game image has loaded. While it is
        /// false, opening the panel starts another load instead of drawing tiles.
        /// </summary>
        public bool isReady;

        /// <summary>
        /// Root of the panel. It is looked up on the first MoreGamesON and stays null until then,
        /// along with _content and _btnOk.
        /// </summary>
        private Transform _moregames;

        private Button _btnOk;

        /// <summary>
        /// Parent of the game tiles. NewTiles fills it and ClearChilds empties it.
        /// </summary>
        private Transform _content;

        public ProcessingMoreGames()
        {
            this._moregames = null;
        }
        public void HandleSignal(SignalUIChange arg)
        {
            if (arg.tag != Tag.StateChange)
            {
                return;
            }
            if (arg.Name == "MoreGamesOFF")
            {
                this._moregames.gameObject.SetActive(value: false);
                return;
            }
            if (arg.Name != "MoreGamesON")
            {
                return;
            }
            // The scene lookups run only on the first opening, so the OK listener is added once
            // however often the panel is opened.
            if (this._moregames == null)
            {
                this._moregames = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - MoreGames");
                this._content = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - MoreGames/Popup/PanelBG/Panel");
                this._btnOk = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - MoreGames/Popup/ButtonOK").GetComponent<Button>();
                this._btnOk.onClick.AddListener(this.OnClose);
            }
            this._moregames.gameObject.SetActive(value: true);
            // While the list is still loading, the OK button is hidden. NewTiles shows it again
            // when the tiles are built, and Load when it ends without them.
            if (!this.isReady)
            {
                this._btnOk.gameObject.SetActive(value: false);
                this.Setup();
            }
            else
            {
                // Once the list is ready, every opening rebuilds the tiles from the stored
                // definitions without downloading again.
                this.NewTiles();
            }
        }
        private void OnClose()
        {
            ProcessingSignals.Send<SignalUIChange>(new SignalUIChange
            {
                tag = Tag.StateChange,
                Name = "MoreGamesOFF"
            });
        }
        /// <summary>
        /// Rebuilds the tiles from scratch on each call. It removes the old tiles, then creates one
        /// for each stored definition, up to nine. Each tile shows that definition's loaded texture
        /// and opens its link when clicked. With 4 definitions there are 4 tiles; with 12, only the
        /// first 9 get one.
        /// </summary>
        private void NewTiles()
        {
            DataGameSession dataGameSession = Toolbox.Get<DataGameSession>();
            this.ClearChilds(this._content);
            this._btnOk.gameObject.SetActive(value: true);
            for (int i = 0; i < 9 && i < dataGameSession.gameDefinitions.Length; i++)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(dataGameSession.buttonPrefab, this._content);
                Image image = gameObject.GetComponent<Image>();
                Texture2D loadedTexture = dataGameSession.gameDefinitions[i].loadedTexture;
                // The sprite covers the whole texture, with its pivot at the bottom-left corner
                // (Vector2.zero).
                image.sprite = Sprite.Create(loadedTexture, new Rect(0f, 0f, loadedTexture.width, loadedTexture.height), Vector2.zero);
                ButtonGameLink gameLink = gameObject.GetComponent<ButtonGameLink>();
                gameLink.Link = dataGameSession.gameDefinitions[i].link;
                gameObject.GetComponent<Button>().onClick.AddListener(gameLink.OpenLink);
            }
        }
        protected override void OnDispose()
        {
        }
        /// <summary>
        /// Each tile's sprite is destroyed along with it, because every sprite was made by
        /// Sprite.Create in NewTiles. Unity's Destroy takes effect at the end of the frame, so
        /// removing tiles does not disturb this loop over the children.
        /// </summary>
        private void ClearChilds(Transform target)
        {
            foreach (Transform item in target)
            {
                UnityEngine.Object.Destroy(item.GetComponent<Image>().sprite);
                UnityEngine.Object.Destroy(item.gameObject);
            }
        }
        public void HandleSignal(SignalGlobalInit arg)
        {
            if (arg.tag == SignalGlobalInit.Tag.Setup)
            {
                this.Setup();
            }
        }
        /// <summary>
        /// Announces a loading stage with localized text, then runs Load through the Toolbox
        /// singleton's StartCoroutine.
        /// </summary>
        private void Setup()
        {
            Debug.Log("ProcessingMoreGames Setup");
            ProcessingSignals.Send<SignalInitingChange>(new SignalInitingChange
            {
                tag = SignalInitingChange.Tag.InitSequenceStart,
                Next = ProcessingLocalization.Default.GetLocalStringByName("loading_stage_02")
            });
            // Must run before the ReadAllLines calls here and in Load.
            BetterStreamingAssets.Initialize();
            // config.ini's promo_url, when there, points the list at another server.
            string url = this.GetConfigValue(BetterStreamingAssets.ReadAllLines("/cfg/config.ini"), "promo_url");
            // When promo_url is absent, GetConfigValue returns null and the built-in address is
            // used.
            Singleton<Toolbox>.Instance.StartCoroutine(this.Load(url ?? "https://promo.publisher.example/promo2.xml"));
        }
        /// <summary>
        /// HandleSignal answers MoreGamesON by showing the panel and, since isReady is now true,
        /// building the tiles. A load started by the global setup signal therefore also opens the
        /// panel when it succeeds.
        /// </summary>
        private void SetupFinish()
        {
            ProcessingSignals.Send<SignalUIChange>(new SignalUIChange
            {
                tag = Tag.StateChange,
                Name = "MoreGamesON"
            });
        }
        /// <summary>
        /// Finds the first line whose text before the first '=' equals key exactly, and returns the
        /// text after that '=' up to any next '='. It returns null if no line matches. For key
        /// "promo_lang", "promo_lang=en" gives "en", but "promo_lang = en" does not match, since
        /// nothing is trimmed; "a=b=c" gives "b" for key "a".
        /// </summary>
        public string GetConfigValue(string[] lines, string key)
        {
            foreach (string line in lines)
            {
                if (line.Split('=')[0] == key)
                {
                    return line.Split('=')[1];
                }
            }
            return null;
        }
        /// <summary>
        /// If the download fails, the config is empty or no games qualify, isReady stays false and
        /// only the OK button shows, so the panel can be closed; the next opening loads again.
        /// </summary>
        private IEnumerator Load(string url)
        {
            // Waits for Unity's Caching system to report ready before the first request.
            while (!Caching.ready)
            {
                yield return null;
            }
            WWW xml = new WWW(url);
            // Yielding the WWW suspends the coroutine until the download has finished.
            yield return xml;
            if (!string.IsNullOrEmpty(xml.error))
            {
                // The null check is needed because a load started by the global setup signal can
                // end before the panel was ever opened, while _btnOk is still null.
                this._btnOk?.gameObject.SetActive(value: true);
                yield break;
            }
            // An empty config ends the load as a failure, even though the XML arrived.
            string[] configLines = BetterStreamingAssets.ReadAllLines("/cfg/config.ini");
            if (configLines.Length == 0)
            {
                this._btnOk?.gameObject.SetActive(value: true);
                yield break;
            }
            string lang = this.GetConfigValue(configLines, "promo_lang");
            string portal = this.GetConfigValue(configLines, "promo_portal");
            string selfGameName = this.GetConfigValue(configLines, "promo_game_name");
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs or entities named by the downloaded XML are not
            // fetched.
            doc.XmlResolver = null;
            doc.LoadXml(xml.text);
            XmlNode root = doc.SelectSingleNode("/promo");
            // A new or changed date is saved to PlayerPrefs under "promo_date" and the image cache
            // folder is deleted, so images are cached afresh. If the attribute is absent, the
            // cache is left alone.
            if (root.Attributes["date"] != null)
            {
                string promoUpdateDate = root.Attributes["date"].InnerText;
                if (promoUpdateDate != PlayerPrefs.GetString("promo_date"))
                {
                    PlayerPrefs.SetString("promo_date", promoUpdateDate);
                    this.ResetCache();
                }
            }
            // For example, portal "web" and language "en" select the game elements under
            // /promo/publishers/web/en.
            XmlNodeList games = doc.SelectNodes(string.Format("/promo/publishers/{0}/{1}/game", portal, lang));
            DataGameSession dataGameSession = Toolbox.Get<DataGameSession>();
            List<GameDefinition> definitions = new List<GameDefinition>();
            int gameCounter = 0;
            foreach (XmlNode item in games)
            {
                if (item.Attributes["name"] != null && item.Attributes["image"] != null && item.Attributes["link"] != null)
                {
                    string name = item.Attributes["name"].InnerText;
                    string image = item.Attributes["image"].InnerText;
                    string link = item.Attributes["link"].InnerText;
                    // Entries with an empty name, image or link are skipped. So is the game
                    // itself, compared without regard to case or surrounding spaces, when the
                    // config names it.
                    if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(image) && !string.IsNullOrEmpty(link) && name.ToLower().Trim() != selfGameName?.ToLower().Trim())
                    {
                        // For example, ".../tile.png" becomes ".../tile.jpg". If the address has
                        // no ".png", both URLs are the same.
                        string jpeg = image.Replace(".png", ".jpg");
                        definitions.Add(new GameDefinition
                        {
                            name = name,
                            jpegUrl = jpeg,
                            pngUrl = image,
                            link = link,
                            loadedTexture = null
                        });
                        gameCounter++;
                    }
                }
                // The counter rises only for kept entries, so skipped ones do not use up the nine
                // places. With 12 qualifying entries, the first 9 are kept.
                if (gameCounter == 9)
                {
                    break;
                }
            }
            if (definitions.Count <= 0)
            {
                this._btnOk?.gameObject.SetActive(value: true);
                yield break;
            }
            // Holds one slot per definition in the same order, null where a texture is already
            // loaded, so index j matches definitions[j]. Every texture is still null here, so each
            // entry gets a JPEG request. All requests start before any waiting, so the downloads
            // run at the same time.
            List<WWW> asyncLoadersJpeg = new List<WWW>();
            foreach (GameDefinition definition in definitions)
            {
                if (definition.loadedTexture == null)
                {
                    asyncLoadersJpeg.Add(new WWW(definition.jpegUrl));
                    continue;
                }
                asyncLoadersJpeg.Add(null);
            }
            foreach (WWW loader in asyncLoadersJpeg)
            {
                if (loader != null)
                {
                    yield return loader;
                }
            }
            // A failed download leaves the texture null, so the PNG pass below retries that entry.
            for (int j = 0; j < definitions.Count; j++)
            {
                if (asyncLoadersJpeg[j] != null && string.IsNullOrEmpty(asyncLoadersJpeg[j].error))
                {
                    GameDefinition loadedJpeg = definitions[j];
                    loadedJpeg.loadedTexture = asyncLoadersJpeg[j].texture;
                    definitions[j] = loadedJpeg;
                }
            }
            // Second pass: requests the PNG only for entries still without a texture, with the
            // same index alignment as the JPEG pass.
            List<WWW> asyncLoadersPng = new List<WWW>();
            foreach (GameDefinition definition in definitions)
            {
                if (definition.loadedTexture == null)
                {
                    asyncLoadersPng.Add(new WWW(definition.pngUrl));
                    continue;
                }
                asyncLoadersPng.Add(null);
            }
            foreach (WWW loader in asyncLoadersPng)
            {
                if (loader != null)
                {
                    yield return loader;
                }
            }
            for (int k = 0; k < definitions.Count; k++)
            {
                if (asyncLoadersPng[k] != null && string.IsNullOrEmpty(asyncLoadersPng[k].error))
                {
                    GameDefinition loadedPng = definitions[k];
                    loadedPng.loadedTexture = asyncLoadersPng[k].texture;
                    definitions[k] = loadedPng;
                }
            }
            // Each loaded texture is stored under its GetMD5Hash name, unless a file with that
            // name already exists.
            for (int l = 0; l < definitions.Count; l++)
            {
                if (definitions[l].loadedTexture != null)
                {
                    string key = definitions[l].GetMD5Hash();
                    if (!this.CheckTextureCache(key))
                    {
                        this.UpdateTextureCache(key, definitions[l].loadedTexture);
                    }
                }
            }
            // Only entries with an image are kept. For example, 5 definitions with 2 failed images
            // leave 3 stored, and isReady becomes true.
            dataGameSession.gameDefinitions = definitions.Where((GameDefinition x) => x.loadedTexture != null).ToArray();
            if (dataGameSession.gameDefinitions.Length != 0)
            {
                this.isReady = true;
                this.SetupFinish();
            }
            else
            {
                this._btnOk?.gameObject.SetActive(value: true);
            }
        }
        /// <summary>
        /// Returns a fixed subfolder of the user's local application data folder, creating it if
        /// missing, so callers can write into it at once.
        /// </summary>
        public static string GetSaveDirectory()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            path = Path.Combine(path, "SolitaireStudio/PrincessSolitair/");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }
        private string GetAssetPath()
        {
            return Path.Combine(ProcessingMoreGames.GetSaveDirectory(), ".promocache");
        }
        /// <summary>
        /// Deletes the whole cache folder with its files, and does nothing if the folder is not
        /// there.
        /// </summary>
        private void ResetCache()
        {
            if (Directory.Exists(this.GetAssetPath()))
            {
                Directory.Delete(this.GetAssetPath(), recursive: true);
            }
        }
        private bool CheckTextureCache(string key)
        {
            return File.Exists(GetCachePath(key));
        }
        /// <summary>
        /// Creates the folder on the first write. The texture is encoded as PNG whatever format it
        /// was downloaded in, and any file with the same key is overwritten.
        /// </summary>
        private void UpdateTextureCache(string key, Texture2D texture)
        {
            if (!Directory.Exists(this.GetAssetPath()))
            {
                Directory.CreateDirectory(this.GetAssetPath());
            }
            byte[] bytes = texture.EncodeToPNG();
            File.WriteAllBytes(GetCachePath(key), bytes);
        }
        private string GetCachePath(string key)
        {
            return Path.Combine(this.GetAssetPath(), key);
        }
    }
}
