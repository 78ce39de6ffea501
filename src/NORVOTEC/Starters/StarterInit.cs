/*
 * Runs the first scene's splash sequence before loading. Setup sends the localization StateSetup
 * and reads cfg/config.ini from streaming assets into session flags. An optional portal logo named
 * in the config is shown for 3 seconds, then a fixed splash image for 3 more. Only then does
 * StartLoading add the loading and init processings and send StateSetup, which starts
 * ProcessingIniting. CloseScene is handed to the scene loader so that timers and tweens are
 * cleared when the scene closes.
 */
namespace NORVOTEC.Starters
{
	using UnityEngine;
	using UnityEngine.UI;
	using Debug = UnityEngine.Debug;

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
			// The splash stays visible while loading runs.
			if (_logoIMG)
			{
				_logoIMG.gameObject.SetActive(true);
			}
			Toolbox.Add<Processings.ProcessingLoad>();
			Toolbox.Add<Processings.ProcessingIniting>();
			Toolbox.Get<ProcessingSceneLoad>().sceneClosing = CloseScene;

			ProcessingSignals.Send(new Signals.SignalInitingReady{tag = Tag.StateSetup});
		}

		/// <summary>
		/// Returns the text between the first and any second '=' on the first line whose part
		/// before '=' equals key exactly; for key "console", "console=on" gives "on", and null
		/// comes back when no line matches.
		/// </summary>
		public string GetConfigValue(string[] lines, string key)
		{
			foreach (string line in lines)
			{
				string[] parts = line.Split('=');

				if (parts[0] == key)
				{
					return parts[1];
				}
			}
			return null;
		}

		private void LoadINI()
		{
			BetterStreamingAssets.Initialize();
			var configLines = BetterStreamingAssets.ReadAllLines("/cfg/config.ini");
			var dataSession = Toolbox.Get<Data.DataGameSession>();
			if (configLines.Length > 0)
			{
				var usedLanguage = GetConfigValue(configLines, "used_language");
				var portalLogo = GetConfigValue(configLines, "portal_logo");
				var more_games = GetConfigValue(configLines, "more_games");
				var console = GetConfigValue(configLines, "console");
				Debug.Log($"LoadINI CONFIG:");
				Debug.Log($"used_language: {usedLanguage}");
				Debug.Log($"portal_logo: {portalLogo}");
				Debug.Log($"more_games: {more_games}");
				Debug.Log($"console: {console}");
				// A missing key becomes an empty string, so Split still yields one entry. "en,de"
				// gives two entries and turns the language switch on, while a single language
				// leaves it off.
				var languages = (usedLanguage ?? string.Empty).Split(',');
				if (languages.Length > 1)
				{
					dataSession.bShowLangSwitch = true;
				}

				if (!string.IsNullOrEmpty(more_games))
				{
					// Only the exact value "on" shows more games.
					if (more_games == "on")
					{
						dataSession.bShowMoreGames = true;
					}
				}

				// The debug console is enabled only for "on" and is explicitly disabled for any
				// other value or a missing one.
				if (!string.IsNullOrEmpty(console) && console == "on")
				{
					dataSession.bShowConsole = true;
					Opencoding.Console.DebugConsole.Instance.enabled = true;
				}
				else
				{
					Opencoding.Console.DebugConsole.Instance.enabled = false;
				}

				if (!string.IsNullOrEmpty(portalLogo))
				{
					dataSession.bShowPortalLogo = true;
					var imageBytes = BetterStreamingAssets.ReadAllBytes($"/{portalLogo}");
					_logoIMG = ProcessingScene.Default.Get("[UI]/MasterCanvas/logo").GetComponent<Image>();
					// The 2x2 size is a placeholder: LoadImage replaces it with the decoded
					// image's own size, which then sets the sprite rect.
					var texture = new Texture2D(2, 2);
					texture.LoadImage(imageBytes);
					var rect = new Rect(0, 0, texture.width, texture.height);
					var camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
					_logoIMG.sprite = Sprite.Create(texture, rect, new Vector2(0, 0), 1f);
					_logoIMG.preserveAspect = true;
					// On screens wider than 1.6:1, the logo box is scaled by the aspect, e.g.
					// 400x200 at an aspect of 1.78 becomes 712x356.
					if (camera.aspect > 1.6f)
					{
						var rectTransform = _logoIMG.GetComponent<RectTransform>();
						rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x * camera.aspect, rectTransform.sizeDelta.y * camera.aspect);
					}
					_logoIMG.gameObject.SetActive(true);

					// The fixed splash follows after 3 seconds; without a portal logo flag it is
					// shown at once below.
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
			var imageBytes = BetterStreamingAssets.ReadAllBytes("/SplashScreen_2.jpg");
			_logoIMG = ProcessingScene.Default.Get("[UI]/MasterCanvas/logo").GetComponent<Image>();
			var texture = new Texture2D(2, 2);
			texture.LoadImage(imageBytes);
			var rect = new Rect(0, 0, texture.width, texture.height);
			var camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
			_logoIMG.sprite = Sprite.Create(texture, rect, new Vector2(0, 0), 1f);
			_logoIMG.preserveAspect = true;
			if (camera.aspect > 1.6f)
			{
				var rectTransform = _logoIMG.GetComponent<RectTransform>();
				// Here wide screens get the image's pixel size as the box size instead, e.g. a
				// 1024x512 image gives a 1024x512 box.
				rectTransform.sizeDelta = new Vector2(rect.width, rect.height);
			}
			_logoIMG.gameObject.SetActive(true);

			// Loading starts only 3 seconds after this splash appears.
			Timer.Add(3f, StartLoading);
		}

		private void CloseScene()
		{
			ProcessingTimer.Default.Dispose();
			DG.Tweening.DOTween.KillAll();
		}
	}
}
