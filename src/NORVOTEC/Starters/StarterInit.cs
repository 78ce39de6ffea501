namespace NORVOTEC.Starters
{
	using UnityEngine;
	using UnityEngine.UI;
	using Debug = UnityEngine.Debug;

	/// <summary>
	/// First scene starter: reads config, shows one or two splash logos for 3 s each, then starts
	/// loading.
	/// </summary>
	public class StarterInit : Starter
	{
		private Image _logoIMG;
		protected override void Setup()
		{
			Debug.Log($"StarterInit Setup");

			ProcessingSignals.Send(new SignalLocalizationsChange
			{
				tag = Tag.StateSetup
			});

			LoadINI();
		}

		private void StartLoading()
		{
			if (_logoIMG)
			{
				_logoIMG.gameObject.SetActive(true);
			}
			// Loading services are added only after the splashes, so init signals start after
			// them.
			Toolbox.Add<Processings.ProcessingLoad>();
			Toolbox.Add<Processings.ProcessingIniting>();
			Toolbox.Get<ProcessingSceneLoad>().sceneClosing = CloseScene;

			ProcessingSignals.Send(new Signals.SignalInitingReady{tag = Tag.StateSetup});
		}

		/// <summary>
		/// Returns the text after the first '=' of the first line whose key matches, or null; a
		/// value holding '=' is cut at it, and a matching line with no '=' throws.
		/// </summary>
		public string GetConfigValue(string[] lines, string section)
		{
			foreach (string line in lines)
			{
				string[] parts = line.Split('=');

				if (parts[0] == section)
				{
					return parts[1];
				}
			}
			return null;
		}

		/// <summary>
		/// An empty or missing-key config leaves every session flag false and the console disabled.
		/// </summary>
		private void LoadINI()
		{
			BetterStreamingAssets.Initialize();
			var bytesLN = BetterStreamingAssets.ReadAllLines("/cfg/config.ini");
			var dataSession = Toolbox.Get<Data.DataGameSession>();
			if (bytesLN.Length > 0)
			{
				var value = GetConfigValue(bytesLN, "used_language");
				var portalLogo = GetConfigValue(bytesLN, "portal_logo");
				var more_games = GetConfigValue(bytesLN, "more_games");
				var console = GetConfigValue(bytesLN, "console");
				Debug.Log($"LoadINI CONFIG:");
				Debug.Log($"used_language: {value}");
				Debug.Log($"portal_logo: {portalLogo}");
				Debug.Log($"more_games: {more_games}");
				Debug.Log($"console: {console}");
				// More than one comma-separated language, e.g. "en,fr", turns on the switcher; one
				// language does not.
				var tmp = (value ?? string.Empty).Split(',');
				if (tmp.Length > 1)
				{
					dataSession.bShowLangSwitch = true;
				}

				if (!string.IsNullOrEmpty(more_games))
				{
					if (more_games == "on")
					{
						dataSession.bShowMoreGames = true;
					}
				}

				if (!string.IsNullOrEmpty(console) && console == "on")
				{
					dataSession.bShowConsole = true;
					Opencoding.Console.DebugConsole.Instance.enabled = true;
				}
				else
				{
					Opencoding.Console.DebugConsole.Instance.enabled = false;
				}

				// With a portal logo it shows for 3 s before the second splash; without one the
				// second splash shows at once.
				if (!string.IsNullOrEmpty(portalLogo))
				{
					dataSession.bShowPortalLogo = true;
					var tex = BetterStreamingAssets.ReadAllBytes($"/{portalLogo}");
					string go = "[UI]/MasterCanvas/";
					_logoIMG = ProcessingScene.Default.Get($"{go}logo").GetComponent<Image>();
					// The 2×2 size is replaced by the real image size when LoadImage succeeds.
					var bytesTexture = new Texture2D(2, 2);
					bytesTexture.LoadImage(tex);
					var sprite = new Rect(0, 0, bytesTexture.width, bytesTexture.height);
					var camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
					_logoIMG.sprite = Sprite.Create(bytesTexture, sprite, new Vector2(0, 0), 1f);
					_logoIMG.preserveAspect = true;
					// On screens wider than 1.6, e.g. 16:9 at 1.78, the logo box grows by the
					// aspect on both sides.
					if (camera.aspect > 1.6f)
					{
						var rectTransform = _logoIMG.GetComponent<RectTransform>();
						rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x * camera.aspect, rectTransform.sizeDelta.y * camera.aspect);
					}
					_logoIMG.gameObject.SetActive(true);

					Timer.Add(3f, ShowJDlogo);
				}
			}
			if (!dataSession.bShowPortalLogo)
			{
				ShowJDlogo();
			}
		}

		private void ShowJDlogo()
		{
			var tex = BetterStreamingAssets.ReadAllBytes("/SplashScreen_2.jpg");
			string go = "[UI]/MasterCanvas/";
			_logoIMG = ProcessingScene.Default.Get($"{go}logo").GetComponent<Image>();
			var bytesTexture = new Texture2D(2, 2);
			bytesTexture.LoadImage(tex);
			var sprite = new Rect(0, 0, bytesTexture.width, bytesTexture.height);
			var camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
			_logoIMG.sprite = Sprite.Create(bytesTexture, sprite, new Vector2(0, 0), 1f);
			_logoIMG.preserveAspect = true;
			if (camera.aspect > 1.6f)
			{
				var rectTransform = _logoIMG.GetComponent<RectTransform>();
				rectTransform.sizeDelta = new Vector2(sprite.width, sprite.height);
			}
			_logoIMG.gameObject.SetActive(true);

			Timer.Add(3f, StartLoading);
		}

		/// <summary>
		/// Stops timers and tweens so none fire into the closing scene.
		/// </summary>
		private void CloseScene()
		{
			ProcessingTimer.Default.Dispose();
			DG.Tweening.DOTween.KillAll();
		}
	}
}
