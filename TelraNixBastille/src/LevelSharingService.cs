/*
 * Runs a small HTTP server on localhost that serves the level-sharing web pages and a JSON API for
 * listing, playing, editing, copying, deleting and publishing custom levels. Initialize binds the
 * first free port in a fixed range and starts an accept loop on the game's task scheduler. Each
 * request then gets its own task, which routes the path through the handler table and falls back
 * to a bundled asset file or a 404 page. HTML and script assets can embed this class's static
 * fields and properties through `<%=name%>` markers. Action links built for the level list carry
 * RequestToken, and the handlers that change levels or the game check it before doing anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Squared.Task;
using System.Net;
using System.IO;
using Squared.Task.Http;
using Squared.Task.IO;
using Newtonsoft.Json;
using Steamworks;
using TelraNix.Bastille.LevelData;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Diagnostics;

namespace TelraNix.Bastille {
    public static class LevelSharingService {
        /// <summary>
        /// Ports 9777 through 9786 are tried in order, and the first that binds is used.
        /// </summary>
        const int PortBase = 9777;
        const int PortsToTry = 10;

        // Handed to the service's own page with its links. Requests that change the levels or the
        // game must carry it, so that a page from another site can't make them.
        internal static readonly string RequestToken = Guid.NewGuid().ToString("N");

        /// <summary>
        /// Guards Initialize so the listener and the accept loop are created at most once per
        /// process.
        /// </summary>
        static bool IsInitialized = false;
        static HttpListener HttpListener;

        /// <summary>
        /// Set by Initialize from Steam; like every static member here, a page can read it through
        /// an expansion marker.
        /// </summary>
        public static uint AppID {
            get;
            private set;
        }

        public static string PlayerName {
            get;
            private set;
        }

        /// <summary>
        /// Stays -1 until a port binds; afterwards it holds the bound port number.
        /// </summary>
        public static int Port {
            get; 
            private set;
        }

        public static string URL {
            get;
            private set;
        }

        /// <summary>
        /// All service tasks run on the game's shared scheduler, so handlers resume through it
        /// between awaited futures.
        /// </summary>
        static TaskScheduler Scheduler {
            get {
                return BastilleGame.TaskScheduler;
            }
        }

        /// <summary>
        /// Keys are lowercase because RequestTask lowercases and trims the path before looking it
        /// up.
        /// </summary>
        static readonly Dictionary<string, Func<HttpListenerContext, IEnumerator<object>>> Handlers = new Dictionary<string, Func<HttpListenerContext, IEnumerator<object>>> {
            {"/api/list_levels", ServeLevels},
            {"/api/get_level_thumbnail", ServeLevelThumbnail},
            {"/api/create_level", ServeCreateLevel},
            {"/api/play_level", ServePlayLevel},
            {"/api/edit_level", ServeEditLevel},
            {"/api/copy_level", ServeCopyLevel},
            {"/api/delete_level", ServeDeleteLevel},
            {"/api/publish_level", ServePublishLevel},
            {"/api/close_overlay", ServeCloseOverlay}
        };
        /// <summary>
        /// Each verb becomes a "&lt;verb&gt;_url" entry on every level in the list JSON.
        /// </summary>
        static readonly string[] SimpleLevelVerbs = new[] {
            "create", "play", "edit", "delete", "copy", "unsubscribe", "publish"
        };

        public static void Initialize () {
            if (IsInitialized)
                return;

            IsInitialized = true;

            AppID = Steam.GetAppID();
            PlayerName = Steam.GetPlayersName();

            // A fresh listener is needed because the loop below replaces it after each failed
            // Start.
            HttpListener = new HttpListener();

            Port = -1;

            // URL is overwritten on every attempt, so after a successful Start it names the bound
            // port.
            for (int i = PortBase; i < PortBase + PortsToTry; i++) {
                HttpListener.Prefixes.Clear();
                var url = URL = String.Format("http://localhost:{0}/", i);
                HttpListener.Prefixes.Add(url);

                try {
                    HttpListener.Start();
                    Port = i;
                } catch (Exception exc) {
                    Console.WriteLine("Failed to bind port {0}: {1}", i, exc);
                    // A listener whose Start failed is disposed, so the next port needs a new one.
                    HttpListener = new HttpListener();
                    continue;
                }

                break;
            }

            // Reached with a never-started listener when all ten ports fail, which makes
            // Initialize throw.
            if (!HttpListener.IsListening)
                throw new InvalidOperationException("Failed to start http listener");

            Console.WriteLine("Level sharing service listening at {0}", URL);

            // The accept loop runs on the thread pool so that its blocking waits stay off the game
            // thread.
            Scheduler.Start(HttpTask(), TaskExecutionPolicy.RunOnThreadPool);
        }

        /// <summary>
        /// Accepts connections forever and gives each one its own task, so a slow handler never
        /// holds up later accepts.
        /// </summary>
        static IEnumerator<object> HttpTask () {
            while (true) {
                var fContext = HttpListener.GetContextAsync();
                yield return fContext;

                yield return new Start(RequestTask(fContext.Result), TaskExecutionPolicy.RunOnThreadPool);
            }
        }

        /// <summary>
        /// Routes a single request and guarantees the response is closed, with a 500 status when
        /// the chosen handler throws.
        /// </summary>
        static IEnumerator<object> RequestTask (HttpListenerContext context) {
            using (var response = context.Response) {
                // The managed listener closes the connection again when the response is
                // disposed, which would cut off the next request on a kept-alive connection.
                response.KeepAlive = false;
                IEnumerator<object> handler = null;

                var path = context.Request.Url.AbsolutePath;
                // The bare root is treated as a request for the bundled index page.
                if (path == "/")
                    path = "/html/index.html";

                var key = path.ToLowerInvariant().Trim();
                if (Handlers.ContainsKey(key)) {
                    var factory = Handlers[key];
                    handler = factory(context);
                }

                // Static assets are looked up with the original path casing, not the lowercased
                // key.
                if (handler == null)
                    handler = ServeIncludedStaticFile(context, path);

                if (handler == null)
                    handler = ServeError(context, (int)HttpStatusCode.NotFound, "Invalid address: " + path);

                // RunWhenFutureAwaited means the handler starts only when the next line yields its
                // future.
                var fHandler = Scheduler.Start(handler, TaskExecutionPolicy.RunWhenFutureAwaited);

                yield return fHandler;

                if (fHandler.Failed) {
                    Console.WriteLine("Error in handler for '{0}': {1}", path, fHandler.Error);

                    // Level-action handlers may already have closed the response, so the status
                    // change or second Close can throw; that exception is ignored.
                    try {
                        context.Response.StatusCode = (int)HttpStatusCode.InternalServerError;
                        context.Response.StatusDescription = "Internal server error";
                        context.Response.Close();
                    } catch (InvalidOperationException) {
                    }   
                } else {
                    try {
                        context.Response.Close();
                    } catch (InvalidOperationException) {
                    }
                }
            }
        }

        /// <summary>
        /// Copies in 4096-byte chunks until Read returns zero or less; it blocks, so callers run it
        /// on a worker thread.
        /// </summary>
        static void CopyStream (Stream input, Stream output) {
            var buf = new byte[4096];

            while (true) {
                int bytesRead = input.Read(buf, 0, buf.Length);
                if (bytesRead <= 0)
                    break;

                output.Write(buf, 0, bytesRead);
            }
        }

        /// <summary>
        /// Maps the lowercased extension to a MIME type and reports whether the body gets expansion
        /// markers replaced. For example, "Index.HTM" yields text/html with expansion on, while
        /// ".css" and ".png" are sent unchanged.
        /// </summary>
        static string PickContentType (string path, out bool expandExpressions) {
            string extension = Path.GetExtension(path) ?? "";
            extension = extension.ToLower();

            expandExpressions = false;

            switch (extension) {
                case ".png":
                    return "image/png";
                case ".html":
                case ".htm":
                    expandExpressions = true;
                    return "text/html";
                case ".css":
                    return "text/css";
                case ".js":
                    expandExpressions = true;
                    return "text/javascript";
            }

            return "application/octet-stream";
        }

        /// <summary>
        /// Returns an unstarted handler, or null when the file isn't found, so RequestTask can fall
        /// back to its 404 page.
        /// </summary>
        static IEnumerator<object> ServeIncludedStaticFile (HttpListenerContext context, string path) {
            if (path.StartsWith("/"))
                path = path.Substring(1);
            string assetsPath;

            // With a debugger attached, assets come from a LevelSharing folder three directories
            // up when that folder exists; otherwise they come from the one beside the working
            // directory.
            if (Debugger.IsAttached && Directory.Exists(Path.Combine("..", "..", "..", "LevelSharing")))
                assetsPath = Path.Combine("..", "..", "..", "LevelSharing", "web_assets");
            else
                assetsPath = Path.Combine(".", "LevelSharing", "web_assets");
            string localPath = Path.Combine(assetsPath, path);

            // Only files inside the assets folder are served; a path still rooted, as after a
            // doubled slash, would otherwise replace the folder.
            if (!Path.GetFullPath(localPath).StartsWith(Path.GetFullPath(assetsPath) + Path.DirectorySeparatorChar, StringComparison.Ordinal))
                return null;

            // The file is opened only when the returned handler runs, through the lambda passed
            // below.
            if (File.Exists(localPath)) {
                bool expandExpressions;
                string contentType = PickContentType(path, out expandExpressions);
                if (expandExpressions)
                    return ServeExpandedText(context, () => File.OpenRead(localPath), contentType);
                else
                    return ServeStaticFile(context, () => File.OpenRead(localPath), contentType);
            }

            return null;
        }

        /// <summary>
        /// Matches `&lt;%=name%&gt;`, where name is any run of characters without a percent sign.
        /// </summary>
        static readonly Regex ExpansionRegex = new Regex(@"\<\%\=(?'expression'[^\%]*)\%\>", RegexOptions.Compiled);

        static string ExpressionExpander (Match m) {
            var expression = m.Groups["expression"].Value;
            object result = null;

            var type = typeof(LevelSharingService);

            var field = type.GetField(expression, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            var property = type.GetProperty(expression, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);

            if (field != null) {
                result = field.GetValue(null);
            } else if (property != null) {
                result = property.GetValue(null, null);
            } else {
                return String.Format("(/* invalid expression '{0}' */ undefined)", expression);
            }

            var json = JsonConvert.SerializeObject(result);
            return String.Format("(/* {0} */ {1})", expression, json);
        }

        /// <summary>
        /// Reads the whole source as text, substitutes every marker, then writes the result out as
        /// UTF-8.
        /// </summary>
        static IEnumerator<object> ServeExpandedText (HttpListenerContext context, Func<Stream> openSource, string contentType) {
            var response = context.Response;
            response.ContentType = contentType;

            using (var ar = new AsyncTextReader(new StreamDataAdapter(openSource(), true))) {
                var fText = ar.ReadToEnd();
                yield return fText;

                // A null read result is treated as empty text.
                var expandedText = ExpansionRegex.Replace(fText.Result ?? "", ExpressionExpander);
                var resp = response.OutputStream;

                using (var aw = new AsyncTextWriter(new StreamDataAdapter(resp, false), Encoding.UTF8, 1024)) {
                    yield return aw.Write(expandedText);
                }
            }
        }

        /// <summary>
        /// The copy runs on its own thread because CopyStream blocks, and the source is disposed
        /// only after the copy completes.
        /// </summary>
        static IEnumerator<object> ServeStaticFile (HttpListenerContext context, Func<Stream> openSource, string contentType) {
            var response = context.Response;
            response.ContentType = contentType;

            using (var src = openSource()) {
                var resp = response.OutputStream;
                var fCopy = Future.RunInThread(() => {
                    CopyStream(src, resp);
                });

                yield return fCopy;
            }
        }

        /// <summary>
        /// Sets the status code and description, then writes a minimal page whose message is
        /// HTML-encoded, so a requested path can't inject markup.
        /// </summary>
        static IEnumerator<object> ServeError (HttpListenerContext context, int errorCode, string errorText) {
            var response = context.Response;

            response.StatusCode = errorCode;
            response.StatusDescription = errorText;
            response.ContentType = "text/html";

            using (var resp = context.GetResponseWriter(Encoding.UTF8))
                yield return resp.WriteLine(String.Format("<html><head><title>Error {0}</title></head><body>{1}</body></html>", errorCode, WebUtility.HtmlEncode(errorText)));
        }

        /// <summary>
        /// Builds one level entry for the list JSON. For a filename "a b.lvl" and the verb "play",
        /// the entry gets "/api/play_level?filename=a%20b.lvl&amp;token=" followed by RequestToken.
        /// </summary>
        static Dictionary<string, object> WorldSummaryToJson (WorldDef.Summary summary, string source) {
            var filenameEscaped = Uri.EscapeDataString(summary.Filename);

            var result = new Dictionary<string, object> {
                {"filename", summary.Filename},
                {"title", summary.Title},
                {"author_name", summary.AuthorByLine},
                {"author_url", summary.AuthorUrl},
                {"thumbnail_url", String.Format("/api/get_level_thumbnail?filename={0}", filenameEscaped)},
                {"source", source}
            };

            foreach (var verb in SimpleLevelVerbs) {
                result[verb + "_url"] = String.Format("/api/{0}_level?filename={1}&token={2}", verb, filenameEscaped, RequestToken);
            }

            return result;
        }

        /// <summary>
        /// Both directories are enumerated in parallel on worker threads. Local levels come first
        /// in the output, each tagged with its source.
        /// </summary>
        static IEnumerator<object> ServeLevels (HttpListenerContext context) {
            var fLocalLevels = Future.RunInThread(() => CustomRoomActions.EnumerateRooms(WorldDef.CustomWorldsDirectory));
            var fSteamworksLevels = Future.RunInThread(() => CustomRoomActions.EnumerateRooms(Path.Combine(WorldDef.CustomWorldsDirectory, "Steamworks")));

            yield return fLocalLevels;
            yield return fSteamworksLevels;

            context.Response.ContentType = "application/json";

            // Serialization also runs on a worker thread, so a long list doesn't stall the
            // scheduler.
            var fJson = Future.RunInThread(() => {
                var jsonObject = new Dictionary<string, object> {
                    {"levels", 
                        fLocalLevels.Result.Select(summary => WorldSummaryToJson(summary, "local")).Concat(
                        fSteamworksLevels.Result.Select(summary => WorldSummaryToJson(summary, "steamworks"))
                    )}
                };

                return JsonConvert.SerializeObject(jsonObject);
            });

            yield return fJson;

            using (var resp = context.GetResponseWriter(Encoding.UTF8))
                yield return resp.Write(fJson.Result);
        }

        /// <summary>
        /// Accepts a path only if it resolves inside the custom-worlds directory, compared
        /// case-insensitively. An empty base means the current directory, and null, empty or
        /// malformed input returns false.
        /// </summary>
        static bool IsInCustomWorldsDirectory (string filename) {
            if (String.IsNullOrEmpty(filename))
                return false;

            string basePath, fullPath;
            try {
                var baseDirectory = WorldDef.CustomWorldsDirectory;
                basePath = Path.GetFullPath(String.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory);
                fullPath = Path.GetFullPath(filename);
            } catch (Exception) {
                return false;
            }

            // The trailing separator keeps a sibling such as "Worlds2" from passing as inside
            // "Worlds".
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;

            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Needs no token and only reads data, but it still rejects paths outside the custom-worlds
        /// directory with a 404.
        /// </summary>
        static IEnumerator<object> ServeLevelThumbnail (HttpListenerContext context) {
            var levelFilename = context.Request.QueryString["filename"];

            if (!IsInCustomWorldsDirectory(levelFilename)) {
                context.Response.StatusCode = (int)HttpStatusCode.NotFound;
                context.Response.StatusDescription = "No level with that name exists";
                yield break;
            }

            var fThumbnail = Future.RunInThread(() => CustomRoomActions.GetThumbnailBytes(levelFilename));
            yield return fThumbnail;

            context.Response.ContentType = "image/jpeg";

            using (var resp = new StreamDataAdapter(context.Response.OutputStream, true))
                yield return resp.Write(fThumbnail.Result, 0, fThumbnail.Result.Length);
        }

        /// <summary>
        /// Checks the token, then checks that the file exists inside the custom-worlds directory.
        /// It closes the response before running the action, so the page gets its reply before the
        /// action starts.
        /// </summary>
        static IEnumerator<object> ServeLevelActionCore (HttpListenerContext context, Action<string> action, bool closeAfter = true) {
            var levelFilename = context.Request.QueryString["filename"];

            if (!HasRequestToken(context))
                yield break;

            // Both checks are needed: the containment test alone doesn't confirm that the file
            // exists.
            if (IsInCustomWorldsDirectory(levelFilename) && File.Exists(levelFilename)) {
                context.Response.StatusCode = (int)HttpStatusCode.OK;
            } else {
                context.Response.StatusCode = (int)HttpStatusCode.NotFound;
                context.Response.StatusDescription = "No level with that name exists";
                yield break;
            }

            context.Response.Close();

            action(levelFilename);

            // Play and edit close the overlay afterwards; copy, delete and publish pass false and
            // leave it open.
            if (closeAfter)
                yield return SteamOverlayHax.CloseOverlay();
        }

        static IEnumerator<object> ServePlayLevel (HttpListenerContext context) {
            return ServeLevelActionCore(context, CustomRoomActions.PlayExistingRoom);
        }

        static IEnumerator<object> ServeEditLevel (HttpListenerContext context) {
            return ServeLevelActionCore(context, CustomRoomActions.EditExistingRoom);
        }

        static IEnumerator<object> ServeDeleteLevel (HttpListenerContext context) {
            return ServeLevelActionCore(context, CustomRoomActions.DeleteExistingRoom, false);
        }

        static IEnumerator<object> ServeCopyLevel (HttpListenerContext context) {
            return ServeLevelActionCore(context, CustomRoomActions.CopyExistingRoom, false);
        }

        static IEnumerator<object> ServePublishLevel (HttpListenerContext context) {
            return ServeLevelActionCore(context, CustomRoomActions.PublishToWorkshop, false);
        }

        /// <summary>
        /// An absent token compares as null and also fails. The caller just ends, leaving
        /// RequestTask to close the 403 response.
        /// </summary>
        static bool HasRequestToken (HttpListenerContext context) {
            if (context.Request.QueryString["token"] == RequestToken)
                return true;

            context.Response.StatusCode = (int)HttpStatusCode.Forbidden;
            return false;
        }

        /// <summary>
        /// Takes no filename; after the token check it answers first, then creates the room and
        /// closes the overlay.
        /// </summary>
        static IEnumerator<object> ServeCreateLevel (HttpListenerContext context) {
            if (!HasRequestToken(context))
                yield break;

            context.Response.StatusCode = (int)HttpStatusCode.OK;
            context.Response.Close();
            CustomRoomActions.CreateNewRoom();
            yield return SteamOverlayHax.CloseOverlay();
        }

        /// <summary>
        /// Replies at once and then closes the overlay.
        /// </summary>
        static IEnumerator<object> ServeCloseOverlay (HttpListenerContext context) {
            context.Response.StatusCode = (int)HttpStatusCode.OK;
            context.Response.Close();
            yield return SteamOverlayHax.CloseOverlay();
        }
    }
}
