/*
 * Runs the lobby's More games panel against a local HTTP server. Promo serves files from
 * tests/promo, records each requested path, and points XDG_DATA_HOME at a temporary folder so the
 * cover cache starts empty; Dispose undoes both. Tests open the panel, wait with Promo.Ready until
 * its OK button shows, then check the tiles' links and sprites, the request log and the cache
 * files. Downloads finish on background tasks rather than in game frames, so Ready is bounded by
 * wall-clock time.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NORVOTEC;
using NORVOTEC.Data;
using NORVOTEC.Princess;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The lobby's More games panel against the sample promo list in tests/promo, served on
    /// 127.0.0.1 by the test, with the cover cache in a folder of the test's own.
    /// </summary>
    public class MoreGamesTests
    {
        private const string Panel = "[UI]/MasterCanvas/ResizebleCanvas/UIE - MoreGames";
        private const string Ok = Panel + "/Popup/ButtonOK";

        // The tiles the sample gives: the first nine complete entries other than the game itself,
        // less Lost Harbor, which has no cover at all.
        private static readonly string[] Links = { "castle-cards", "moon-garden", "desert-caravan", "frost-tower",
            "golden-reef", "hidden-valley", "ivory-bridge", "jade-temple" };

        private static bool Shown(string path)
        {
            // Unlike the lobby tests' helper, a missing path throws here.
            return GameObject.Find(path).activeInHierarchy;
        }

        private static ButtonGameLink[] Tiles()
        {
            // Every object with a ButtonGameLink, in the order Objects returns them, which the
            // tests compare against Links.
            return Example.Game.Objects().Select(o => o.go.GetComponent<ButtonGameLink>()).Where(t => t).ToArray();
        }

        /// <summary>
        /// Serves tests/promo on a free port of 127.0.0.1, the list's 8765 addresses (and its date,
        /// when Date is set) rewritten; records each path asked for. The cover cache goes to a
        /// fresh XDG_DATA_HOME while it lives.
        /// </summary>
        private sealed class Promo : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            private readonly string _folder, _data, _oldData;
            public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
            public readonly string Url, Cache;
            public string Date;

            public Promo(bool serve = true)
            {
                // Walks up from the test binaries to the first folder that holds src/Game.csproj.
                string dir = AppContext.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "src", "Game.csproj"))) dir = Path.GetDirectoryName(dir);
                _folder = Path.Combine(dir, "tests", "promo");

                // Port 0 lets the system pick a free port, which is released at once so the
                // listener can take it.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint) probe.LocalEndpoint).Port;
                probe.Stop();
                Url = $"http://127.0.0.1:{port}/";
                // With serve false nothing listens on Url, so every download fails to connect.
                if (serve)
                {
                    _listener.Prefixes.Add(Url);
                    _listener.Start();
                    Task.Run(Serve);
                }

                _oldData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
                _data = Directory.CreateTempSubdirectory("promo-tests-").FullName;
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", _data);
                // The assertion checks that the game's cache lies inside the temporary folder that
                // Dispose deletes.
                Cache = Path.Combine(ProcessingMoreGames.GetSaveDirectory(), ".promocache");
                Assert.StartsWith(_data, Cache);
            }

            private async Task Serve()
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContextAsync throws once the listener is stopped, which ends the loop.
                    try { context = await _listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    string path = context.Request.Url.AbsolutePath;
                    Requests.Enqueue(path);
                    // Request paths map straight onto files under tests/promo, and a missing file
                    // gets a 404.
                    string file = Path.Combine(_folder, path.TrimStart('/'));
                    byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : null;
                    if (body != null && path.EndsWith(".xml"))
                    {
                        // The list's addresses on port 8765 are rewritten to this server, and its
                        // date attribute to Date when that is set, so a test can change the list
                        // between starts.
                        string xml = Encoding.UTF8.GetString(body).Replace("http://127.0.0.1:8765/", Url);
                        if (Date != null) xml = xml.Replace("date=\"2024-05-01\"", $"date=\"{Date}\"");
                        body = Encoding.UTF8.GetBytes(xml);
                    }
                    context.Response.StatusCode = body == null ? 404 : 200;
                    if (body != null) await context.Response.OutputStream.WriteAsync(body);
                    context.Response.Close();
                }
            }

            /// <summary>To the lobby with the list's address, and any other settings, in config.ini.</summary>
            public Example.Game Lobby(params string[] config)
            {
                // The promo_url line comes first, followed by the test's own lines.
                return World.Lobby("Alice", config.Prepend("promo_url=" + Url + "promo2.xml").ToArray());
            }

            /// <summary>Runs frames until the OK button shows, for at most a few seconds of the server's time.</summary>
            public static bool Ready(Example.Game game, double seconds = 10)
            {
                // Each round runs 0.1 s of game time, then sleeps 10 ms so background downloads
                // can progress.
                var clock = Stopwatch.StartNew();
                while (clock.Elapsed.TotalSeconds < seconds)
                {
                    game.Wait(0.1f);
                    if (Shown(Ok)) return true;
                    Thread.Sleep(10);
                }
                return false;
            }

            public void Dispose()
            {
                // Stopping first ends the Serve loop; the environment variable is then restored
                // and the temporary cache deleted.
                if (_listener.IsListening) _listener.Stop();
                _listener.Close();
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", _oldData);
                if (Directory.Exists(_data)) Directory.Delete(_data, true);
            }
        }

        [Fact]
        public void ThePanelLoadsUpToNineTilesAndReopensWithoutDownloading()
        {
            using var promo = new Promo();
            var game = promo.Lobby();
            Assert.True(game.Click("More games"));
            Assert.True(Shown(Panel));
            // The OK button stays hidden until loading finishes.
            Assert.False(Shown(Ok));

            Assert.True(Promo.Ready(game));
            var tiles = Tiles();
            Assert.Equal(Links.Select(l => "https://games.example/" + l), tiles.Select(t => t.Link));
            // Castle Cards has both covers: its JPEG (16x9) wins; Moon Garden has only its PNG (3x2).
            Assert.Equal(16, tiles[0].GetComponent<Image>().sprite.texture.width);
            Assert.Equal(3, tiles[1].GetComponent<Image>().sprite.texture.width);
            // From the requests, a cover's PNG is fetched only when its JPEG is missing: moon.jpg
            // was asked for and its PNG used, while castle.png, whose JPEG loaded, was never
            // requested.
            string[] asked = promo.Requests.ToArray();
            Assert.Contains("/covers/moon.jpg", asked);
            Assert.Contains("/covers/harbor.png", asked);
            Assert.DoesNotContain("/covers/castle.png", asked);
            Assert.DoesNotContain("/covers/kings.jpg", asked);

            Assert.True(game.Click("ButtonOK"));
            Assert.False(Shown(Panel));

            // Reopening shows OK at once, with the same links on new tile objects and without a
            // single new request.
            Assert.True(game.Click("More games"));
            Assert.True(Shown(Ok));
            Assert.Equal(tiles.Select(t => t.Link), Tiles().Select(t => t.Link));
            Assert.DoesNotContain(tiles[0], Tiles());
            Assert.Equal(asked.Length, promo.Requests.Count);

            // With no game name in the config, the game itself is listed too.
            game = promo.Lobby("promo_game_name");
            game.Click("More games");
            Assert.True(Promo.Ready(game));
            Assert.Contains("https://games.example/solitaire-tale", Tiles().Select(t => t.Link));
        }

        [Fact]
        public void ATileOpensItsGamesLink()
        {
            using var promo = new Promo();
            var game = promo.Lobby();
            game.Click("More games");
            Assert.True(Promo.Ready(game));

            TextWriter console = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                // #2 picks the second tile. Opening a link prints OpenURL to the console, which is
                // captured here and restored in finally.
                Assert.True(game.Click("ButtonGame(Clone)#2"));
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Equal("OpenURL: https://games.example/moon-garden", printed.ToString().Trim());
        }

        [Fact]
        public void CoversAreCachedAsPngByKeyAndANewDateClearsTheCache()
        {
            using var promo = new Promo();
            var game = promo.Lobby();
            game.Click("More games");
            Assert.True(Promo.Ready(game));

            GameDefinition[] shown = Toolbox.Get<DataGameSession>().gameDefinitions;
            Assert.Equal(Links.Length, shown.Length);
            // Each cover is stored under its definition's GetMD5Hash key, one file for each shown
            // tile.
            Assert.Equal(shown.Select(d => d.GetMD5Hash()).OrderBy(k => k),
                Directory.GetFiles(promo.Cache).Select(Path.GetFileName).OrderBy(k => k));
            foreach (string file in Directory.GetFiles(promo.Cache))
            {
                // Every file starts with the PNG signature, so covers served as JPEG are stored as
                // PNG too.
                Assert.Equal(new byte[] { 0x89, (byte) 'P', (byte) 'N', (byte) 'G' }, File.ReadAllBytes(file).Take(4));
            }

            // The next start: the same date keeps what is in the cache, and a cover already there
            // is not written again.
            string stale = Path.Combine(promo.Cache, "stale");
            // A stray file and an altered cover are planted to see what the next start keeps.
            File.WriteAllText(stale, "old");
            string cover = Path.Combine(promo.Cache, shown[0].GetMD5Hash());
            File.WriteAllText(cover, "kept");
            game = Restart();
            Assert.True(Promo.Ready(game));
            Assert.True(File.Exists(stale));
            Assert.Equal("kept", File.ReadAllText(cover));

            // A new date in the list: the cache is cleared before the covers are written.
            promo.Date = "2024-06-01";
            // Date is already set when the restart fetches the list.
            game = Restart();
            Assert.True(Promo.Ready(game));
            Assert.False(File.Exists(stale));
            Assert.Equal(Links.Length, Directory.GetFiles(promo.Cache).Length);
            // The cover was written anew after the cache was cleared.
            Assert.NotEqual("kept", File.ReadAllText(cover));
        }

        private static Example.Game Restart()
        {
            // Restarts on the same save and config and opens the panel, leaving the wait for
            // loading to the caller.
            var game = World.Restart();
            game.Click("More games");
            return game;
        }

        [Fact]
        public void WithTheServerDownThePanelShowsOnlyOkAndCloses()
        {
            // Nothing listens on the port, so the list download fails.
            using var promo = new Promo(serve: false);
            TextWriter errors = Console.Error;
            var log = new StringWriter();
            // Errors from the failed downloads go to this log, which is restored in finally; none
            // of them may mention an exception.
            Console.SetError(log);
            try
            {
                var game = promo.Lobby();
                Assert.True(game.Click("More games"));
                Assert.True(Promo.Ready(game));
                // The panel shows no tiles, only its OK button.
                Assert.Empty(Tiles());
                Assert.True(game.Click("ButtonOK"));
                Assert.False(Shown(Panel));
                Assert.Contains("UIE - Lobby/Location_Canvas/PanelBottom/Panel_Welcome/label: Welcome Alice", game.Show());
            }
            finally
            {
                Console.SetError(errors);
            }
            Assert.DoesNotContain("Exception", log.ToString());
        }
    }
}
