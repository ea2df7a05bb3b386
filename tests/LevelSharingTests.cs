/*
 * Tests the level sharing service's HTTP API and page against a temporary data directory holding
 * one saved world, Castle, with a known thumbnail. Get sends a request through a shared HttpClient
 * and, while waiting up to 20 seconds, steps BastilleGame.TaskScheduler on the test thread so the
 * service's queued work runs. Level builds an api path with the filename escaped, and PageLevel
 * adds the service's RequestToken, which the play link carries and without which a delete is
 * refused. The constructor sets the data and current directories before initializing the service
 * and saving Castle; Dispose restores the setting and removes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using Newtonsoft.Json.Linq;
using TelraNix.Bastille;
using TelraNix.Bastille.LevelData;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the level sharing service over loopback; the test thread steps the game's task
    /// scheduler, as the game's update loop does, while it waits for each answer.
    /// </summary>
    public class LevelSharingTests : IDisposable
    {
        /// <summary>
        /// One client is shared by every test, as HttpClient is meant to be reused.
        /// </summary>
        static readonly HttpClient Client = new HttpClient();
        readonly string _savedDataDirectory = Settings.DataDirectory;
        readonly string _dataDirectory = Path.Combine(Path.GetTempPath(), "tnb-sharing-" + Guid.NewGuid().ToString("N"));
        readonly string _castle;
        /// <summary>
        /// The exact bytes saved as Castle's thumbnail, expected back unchanged from the service.
        /// </summary>
        static readonly byte[] Thumbnail = { 0xFF, 0xD8, 0x01, 0xFF, 0xD9 };

        public LevelSharingTests()
        {
            Settings.DataDirectory = _dataDirectory;
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            LevelSharingService.Initialize();
            // SaveWorld returns the saved file's full path, which the tests then pass as the
            // filename.
            _castle = WorldTests.SaveWorld("Castle", Thumbnail);
        }

        public void Dispose()
        {
            Settings.DataDirectory = _savedDataDirectory;
            if (Directory.Exists(_dataDirectory))
                Directory.Delete(_dataDirectory, true);
        }

        static HttpResponseMessage Get(string pathAndQuery)
        {
            var request = Client.GetAsync(LevelSharingService.URL + pathAndQuery);
            var deadline = DateTime.UtcNow.AddSeconds(20);
            // Polls rather than blocking, because the answer depends on the scheduler being
            // stepped here.
            while (!request.IsCompleted && DateTime.UtcNow < deadline)
            {
                BastilleGame.TaskScheduler.Step();
                Thread.Sleep(1);
            }
            // If the deadline passed first, Result blocks until the task ends and rethrows any
            // failure wrapped in an AggregateException.
            return request.Result;
        }

        static string Level(string verb, string filename)
        {
            // Filenames are full paths with separators and spaces, such as "Copy of
            // Castle.maaap2", so they must be escaped in the query.
            return string.Format("api/{0}?filename={1}", verb, Uri.EscapeDataString(filename));
        }

        /// <summary>
        /// A request that changes the levels, with the token the service hands its own page.
        /// </summary>
        static string PageLevel(string verb, string filename)
        {
            return Level(verb, filename) + "&token=" + LevelSharingService.RequestToken;
        }

        [Fact]
        public void ListLevelsGivesLocalAndSteamworksLevelsWithTheirLinks()
        {
            // A world with no thumbnail saved under a Steamworks subfolder, which is listed after
            // Castle with source "steamworks".
            var subscribed = WorldTests.SaveWorld(Path.Combine("Steamworks", "Abbey"), null);

            var response = Get("api/list_levels");

            Assert.Equal("application/json", response.Content.Headers.ContentType.MediaType);
            var levels = JObject.Parse(response.Content.ReadAsStringAsync().Result)["levels"].ToArray();
            Assert.Equal(new[] { "Castle", "Abbey" }, levels.Select(level => (string)level["title"]));
            Assert.Equal(new[] { "local", "steamworks" }, levels.Select(level => (string)level["source"]));
            Assert.Equal(subscribed, (string)levels[1]["filename"]);
            // The play link carries the token and the thumbnail link does not; both are rooted
            // with a leading slash.
            Assert.Equal("/" + PageLevel("play_level", _castle), (string)levels[0]["play_url"]);
            Assert.Equal("/" + Level("get_level_thumbnail", _castle), (string)levels[0]["thumbnail_url"]);
        }

        [Fact]
        public void ThumbnailIsTheWorldsJpeg()
        {
            var response = Get(Level("get_level_thumbnail", _castle));

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("image/jpeg", response.Content.Headers.ContentType.MediaType);
            Assert.Equal(Thumbnail, response.Content.ReadAsByteArrayAsync().Result);
        }

        [Fact]
        public void AFailingHandlerAnswers500()
        {
            // With no data folder the custom worlds folder cannot be named, so listing fails.
            Settings.DataDirectory = null;

            Assert.Equal(HttpStatusCode.InternalServerError, Get("api/list_levels").StatusCode);
        }

        [Fact]
        public void CopyThenDeleteChangeTheFolder()
        {
            // The service names the copy "Copy of" plus the original name, in the custom worlds
            // folder.
            var copy = Path.Combine(WorldDef.CustomWorldsDirectory, "Copy of Castle.maaap2");

            Assert.Equal(HttpStatusCode.OK, Get(PageLevel("copy_level", _castle)).StatusCode);
            Assert.True(File.Exists(copy));
            // The copy must match the original byte for byte.
            Assert.Equal(File.ReadAllBytes(_castle), File.ReadAllBytes(copy));

            // Without the page's token, as from another site's page, nothing is deleted.
            Assert.Equal(HttpStatusCode.Forbidden, Get(Level("delete_level", copy)).StatusCode);
            Assert.True(File.Exists(copy));

            Assert.Equal(HttpStatusCode.OK, Get(PageLevel("delete_level", copy)).StatusCode);
            Assert.False(File.Exists(copy));
            // Deleting the copy leaves the original in place.
            Assert.True(File.Exists(_castle));
        }

        [Fact]
        public void FilesOutsideTheCustomWorldsAndPageFoldersAreNotFound()
        {
            // A real world file in the data directory's root, outside the custom worlds folder.
            var outside = Path.Combine(_dataDirectory, "Outside.maaap2");
            File.Copy(_castle, outside);

            Assert.Equal(HttpStatusCode.NotFound, Get(Level("get_level_thumbnail", outside)).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Get(PageLevel("delete_level", outside)).StatusCode);
            // A path that climbs back out with ".." is refused too, even with the token.
            Assert.Equal(HttpStatusCode.NotFound, Get(PageLevel("delete_level", Path.Combine(WorldDef.CustomWorldsDirectory, "..", "Outside.maaap2"))).StatusCode);
            Assert.True(File.Exists(outside));
            // A doubled slash leaves the static file's path rooted, outside the page's folder.
            Assert.Equal(HttpStatusCode.NotFound, Get(outside).StatusCode);
            // An unknown api verb also answers 404 rather than 500.
            Assert.Equal(HttpStatusCode.NotFound, Get("api/no_such_thing").StatusCode);
        }

        [Fact]
        public void ThePageIsServedWithItsExpressionsExpanded()
        {
            // The empty path serves the page itself.
            var response = Get("");
            var page = response.Content.ReadAsStringAsync().Result;

            Assert.Equal("text/html", response.Content.Headers.ContentType.MediaType);
            Assert.Contains("/api/list_levels", page);
            // Each marked expression in the page is replaced with its value as a quoted string,
            // and no "<%=" marker is left behind.
            Assert.Contains("(/* PlayerName */ \"" + LevelSharingService.PlayerName + "\")", page);
            Assert.Contains("(/* URL */ \"" + LevelSharingService.URL + "\")", page);
            Assert.DoesNotContain("<%=", page);
        }
    }
}
