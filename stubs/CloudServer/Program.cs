// Stands in for the dictation cloud's REST service (sign-in, users, accounts, files, tasks and
// notification) that CloudApi's clients call. It listens on 127.0.0.1 only, keeps users, tokens,
// dictations and tasks in memory, and hands out SAS URLs of blobs on Azurite.
//
//   CloudServer <port> [--blob-endpoint URL] [--account NAME] [--account-key KEY]
//                      [--access-token-lifetime SECONDS]
//
// The login page is "/" (the program opens it in a browser): "/?user=NAME&role=Author|Typist&language=en"
// signs the user in and redirects to the program's command line
// "dorvetro-desktopapp:login?accessToken=…&refreshToken=…&language=…". "/dictations" lists the dictations with
// their "dorvetro-desktopapp:playback?audioId=…" command lines. The API is under "/dictation/api/".
// "PUT /recognition?audioId=N" takes a speech recognition result (the JSON word objects, separated by commas)
// and adds it to the dictation's zip as "N.json", as the cloud's recognition does. A finished upload is pushed
// (as the new dictation's JSON) to the channels that typists registered through "/notification/register".
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Azure.Storage;
using Azure.Storage.Blobs;
using Azure.Storage.Sas;

namespace CloudServer
{
    class User
    {
        public decimal Id;
        public string Name;
        public string Role;
        public string AuthorId;
        public string NotificationHandler;
    }

    class Dictation
    {
        public decimal Id;
        public string AuthorId;
        public string BlobName;
        public JsonObject Upload;
        public string Status = "Uploaded";
        public decimal? TypistId;
    }

    class Program
    {
        const string ApiRoot = "/dictation/api";
        const string Container = "dictations";

        readonly object sync = new object();
        readonly Dictionary<string, User> users = new Dictionary<string, User>();
        readonly Dictionary<string, (User user, DateTime expires)> accessTokens = new Dictionary<string, (User, DateTime)>();
        readonly Dictionary<string, User> refreshTokens = new Dictionary<string, User>();
        readonly List<Dictation> dictations = new List<Dictation>();
        readonly HttpClient pushClient = new HttpClient();
        decimal nextUserId = 1;
        decimal nextDictationId = 1;

        TimeSpan accessTokenLifetime = TimeSpan.FromHours(1);
        BlobContainerClient container;
        StorageSharedKeyCredential credential;

        static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: CloudServer <port> [--blob-endpoint URL] [--account NAME] [--account-key KEY] [--access-token-lifetime SECONDS]");
                return 2;
            }
            // Azurite's own development account is the default storage.
            string endpoint = "http://127.0.0.1:10000/devstoreaccount1";
            string account = "devstoreaccount1";
            string key = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";
            var program = new Program();
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--blob-endpoint": endpoint = args[i + 1]; break;
                    case "--account": account = args[i + 1]; break;
                    case "--account-key": key = args[i + 1]; break;
                    case "--access-token-lifetime": program.accessTokenLifetime = TimeSpan.FromSeconds(double.Parse(args[i + 1])); break;
                }
            }
            program.credential = new StorageSharedKeyCredential(account, key);
            program.container = new BlobContainerClient(new Uri(endpoint.TrimEnd('/') + "/" + Container), program.credential);

            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine($"CloudServer listening on http://127.0.0.1:{port}/");
            while (true)
            {
                var context = listener.GetContext();
                Task.Run(() => program.Handle(context));
            }
        }

        async Task Handle(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                string path = context.Request.Url.AbsolutePath;
                if (path == "/" || path == "")
                {
                    LoginPage(context);
                    return;
                }
                if (path == "/dictations")
                {
                    DictationList(response);
                    return;
                }
                if (path == "/recognition" && context.Request.HttpMethod == "PUT")
                {
                    await Recognition(context);
                    return;
                }
                if (!path.StartsWith(ApiRoot + "/"))
                {
                    Error(response, 404, "E009404", "no such route");
                    return;
                }
                await Api(context, path.Substring(ApiRoot.Length));
            }
            catch (Exception ex)
            {
                Error(response, 500, "E009999", ex.Message);
            }
        }

        /// <summary>
        /// The sign-in page: a form, or (with a user name) new tokens handed to the program as its
        /// command line.
        /// </summary>
        void LoginPage(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            string name = query["user"];
            var response = context.Response;
            if (string.IsNullOrWhiteSpace(name))
            {
                Write(response, 200, "text/html",
                    "<html><body><form method=\"get\" action=\"/\">User <input name=\"user\"/> Role <select name=\"role\">" +
                    "<option>Author</option><option>Typist</option></select> Language <input name=\"language\" value=\"en\"/>" +
                    "<input type=\"submit\" value=\"Sign in\"/></form></body></html>");
                return;
            }
            string role = query["role"] == "Typist" ? "Typist" : "Author";
            string language = string.IsNullOrWhiteSpace(query["language"]) ? "en" : query["language"];
            string access, refresh;
            lock (sync)
            {
                if (!users.TryGetValue(name, out User user))
                {
                    user = new User { Id = nextUserId++, Name = name, Role = role };
                    users[name] = user;
                }
                user.Role = role;
                user.AuthorId = role == "Author" ? name.ToUpperInvariant() : null;
                access = IssueAccessToken(user);
                refresh = NewToken();
                refreshTokens[refresh] = user;
            }
            string commandLine = $"dorvetro-desktopapp:login?accessToken={access}&refreshToken={refresh}&language={language}";
            response.RedirectLocation = commandLine;
            Write(response, 302, "text/html", $"<html><body><a href=\"{WebUtility.HtmlEncode(commandLine)}\">{WebUtility.HtmlEncode(commandLine)}</a></body></html>");
        }

        /// <summary>
        /// The dictation list page: each dictation with the program's playback command line.
        /// </summary>
        void DictationList(HttpListenerResponse response)
        {
            var html = new StringBuilder("<html><body><table>");
            lock (sync)
            {
                foreach (var d in dictations)
                {
                    string commandLine = $"dorvetro-desktopapp:playback?audioId={d.Id}";
                    html.Append($"<tr><td>{d.Id}</td><td>{WebUtility.HtmlEncode(d.AuthorId)}</td><td>{WebUtility.HtmlEncode(d.BlobName)}</td>" +
                                $"<td>{d.Status}</td><td><a href=\"{commandLine}\">{commandLine}</a></td></tr>");
                }
            }
            Write(response, 200, "text/html", html.Append("</table></body></html>").ToString());
        }

        /// <summary>
        /// Adds a recognition result to the dictation's zip. The zip's other entries are copied as
        /// they are (they stay encrypted); the result is a plain entry.
        /// </summary>
        async Task Recognition(HttpListenerContext context)
        {
            string id = context.Request.QueryString["audioId"];
            Dictation dictation = Find(id);
            if (dictation == null)
            {
                Error(context.Response, 400, "E010603", "no such dictation");
                return;
            }
            string result;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                result = await reader.ReadToEndAsync();
            }
            var blob = container.GetBlobClient(dictation.BlobName);
            var zip = new MemoryStream();
            await blob.DownloadToAsync(zip);
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Update, true))
            {
                archive.GetEntry(dictation.Id + ".json")?.Delete();
                using (var writer = new StreamWriter(archive.CreateEntry(dictation.Id + ".json").Open(), new UTF8Encoding(false)))
                {
                    writer.Write(result);
                }
            }
            zip.Position = 0;
            await blob.UploadAsync(zip, true);
            Json(context.Response, new JsonObject { ["audioId"] = dictation.Id });
        }

        async Task Api(HttpListenerContext context, string route)
        {
            var request = context.Request;
            var response = context.Response;
            string method = request.HttpMethod;
            string bearer = Bearer(request);

            if (method == "POST" && route == "/auth/access-token")
            {
                User owner;
                lock (sync)
                {
                    if (bearer == null || !refreshTokens.TryGetValue(bearer, out owner))
                    {
                        Error(response, 401, "E000101", "invalid refresh token");
                        return;
                    }
                    Json(response, new JsonObject { ["accessToken"] = IssueAccessToken(owner) });
                }
                return;
            }

            User user;
            lock (sync)
            {
                if (bearer == null || !accessTokens.TryGetValue(bearer, out var entry) || entry.expires <= DateTime.UtcNow)
                {
                    Error(response, 401, "E000101", "invalid or expired access token");
                    return;
                }
                user = entry.user;
            }

            JsonObject body = null;
            if (request.HasEntityBody)
            {
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    string text = await reader.ReadToEndAsync();
                    body = string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text) as JsonObject;
                }
            }
            var query = request.QueryString;
            string[] parts = route.Trim('/').Split('/');

            switch (method + " " + route)
            {
                case "GET /users/me":
                    Json(response, new JsonObject { ["userName"] = user.Name });
                    return;
                case "GET /users/relations":
                    Relations(response, user);
                    return;
                case "GET /accounts/me":
                    lock (sync)
                    {
                        Json(response, new JsonObject { ["account"] = new JsonObject { ["users"] = users.Count, ["dictations"] = dictations.Count } });
                    }
                    return;
                case "GET /accounts/typists":
                    lock (sync)
                    {
                        var typists = new JsonArray();
                        foreach (var u in users.Values.Where(u => u.Role == "Typist").OrderBy(u => u.Id))
                        {
                            typists.Add(new JsonObject { ["id"] = u.Id, ["name"] = u.Name });
                        }
                        Json(response, new JsonObject { ["typists"] = typists });
                    }
                    return;
                case "GET /files/audio/upload-location":
                    await container.CreateIfNotExistsAsync();
                    Json(response, new JsonObject { ["url"] = ContainerSas().ToString() });
                    return;
                case "POST /files/audio/upload-finished":
                    await UploadFinished(response, user, body);
                    return;
                case "GET /files/author-license":
                    // The author-licence query always refuses: no author here holds a licence that
                    // allows auto-transcription.
                    Json(response, new JsonObject { ["licenseType"] = "NONE" });
                    return;
                case "GET /files/audio/download-location":
                    {
                        Dictation dictation = Find(query["audioId"]);
                        if (dictation == null)
                        {
                            Error(response, 400, "E010603", "no such dictation");
                            return;
                        }
                        Json(response, new JsonObject { ["url"] = BlobSas(dictation.BlobName, BlobSasPermissions.Read).ToString() });
                        return;
                    }
                case "GET /files/template/download-location":
                    // No templates are kept, so every dictation lacks one.
                    Error(response, 400, "E010603", "no template for this dictation");
                    return;
                case "GET /tasks/next":
                    NextFile(response, query["endedFileId"]);
                    return;
                case "POST /notification/register":
                    lock (sync)
                    {
                        user.NotificationHandler = (string)body?["handler"];
                    }
                    Json(response, new JsonObject());
                    return;
            }

            if (method == "POST" && parts.Length == 3 && parts[0] == "tasks")
            {
                ChangeStatus(response, user, parts[1], parts[2]);
                return;
            }
            Error(response, 404, "E009404", "no such route");
        }

        void Relations(HttpListenerResponse response, User user)
        {
            lock (sync)
            {
                var authorIds = new JsonArray();
                foreach (var u in users.Values.Where(u => u.Role == "Author").OrderBy(u => u.Id))
                {
                    authorIds.Add(u.AuthorId);
                }
                Json(response, new JsonObject
                {
                    ["authorId"] = user.AuthorId ?? string.Empty,
                    ["authorIdList"] = authorIds,
                    ["workTypeList"] = new JsonArray(),
                    ["activeWorktype"] = string.Empty,
                    ["prompt"] = false,
                    ["isEncrypted"] = false,
                    ["encryptionPassword"] = string.Empty,
                });
            }
        }

        /// <summary>
        /// Records an uploaded dictation whose blob is in the upload container.
        /// </summary>
        async Task UploadFinished(HttpListenerResponse response, User user, JsonObject body)
        {
            string url = (string)body?["url"];
            string prefix = container.Uri.AbsoluteUri.TrimEnd('/') + "/";
            if (url == null || !url.StartsWith(prefix) || string.IsNullOrWhiteSpace((string)body["authorId"]))
            {
                Error(response, 400, "E010001", "url or authorId is wrong");
                return;
            }
            string blobName = Uri.UnescapeDataString(url.Substring(prefix.Length));
            if (!(await container.GetBlobClient(blobName).ExistsAsync()).Value)
            {
                Error(response, 400, "E010603", "the uploaded blob does not exist");
                return;
            }
            Dictation dictation;
            lock (sync)
            {
                dictation = new Dictation { Id = nextDictationId++, AuthorId = (string)body["authorId"], BlobName = blobName, Upload = body };
                dictations.Add(dictation);
            }
            Json(response, new JsonObject { ["taskId"] = dictation.Id, ["isDictation"] = true, ["isAutoTranscription"] = true });
            await PushNewDictation(dictation, (string)body["priority"]);
        }

        /// <summary>
        /// Pushes a new dictation to the channel of each typist who registered one (any typist may
        /// take any dictation here), with that typist's id. A channel that is gone is passed over.
        /// </summary>
        async Task PushNewDictation(Dictation dictation, string priority)
        {
            List<User> typists;
            lock (sync)
            {
                typists = users.Values.Where(u => u.Role == "Typist" && u.NotificationHandler != null).ToList();
            }
            foreach (var typist in typists)
            {
                var data = new JsonObject
                {
                    ["wns"] = new JsonObject { ["alert"] = "New dictation from " + dictation.AuthorId },
                    ["newDictation"] = new JsonObject
                    {
                        ["filename"] = Path.GetFileNameWithoutExtension(dictation.BlobName),
                        ["authorId"] = dictation.AuthorId,
                        ["uploadedAt"] = DateTime.UtcNow.ToString("u"),
                        ["priority"] = priority,
                        ["id"] = typist.Id,
                    },
                };
                try
                {
                    await pushClient.PostAsync(typist.NotificationHandler, new StringContent(data.ToJsonString()));
                }
                catch (HttpRequestException)
                {
                }
            }
        }

        void NextFile(HttpListenerResponse response, string endedFileId)
        {
            lock (sync)
            {
                decimal.TryParse(endedFileId, out decimal ended);
                var next = dictations.Where(d => d.Id != ended && (d.Status == "Uploaded" || d.Status == "Pending"))
                                     .OrderBy(d => d.Id).FirstOrDefault();
                var answer = new JsonObject();
                if (next != null)
                {
                    answer["nextFileId"] = next.Id;
                }
                Json(response, answer);
            }
        }

        /// <summary>
        /// checkout, checkin, suspend and cancel of a dictation's task.
        /// </summary>
        void ChangeStatus(HttpListenerResponse response, User user, string id, string action)
        {
            lock (sync)
            {
                Dictation dictation = Find(id);
                if (dictation == null)
                {
                    Error(response, 400, "E010603", "no such dictation");
                    return;
                }
                bool mine = dictation.Status == "InProgress" && dictation.TypistId == user.Id;
                switch (action)
                {
                    case "checkout":
                        if (dictation.Status != "Uploaded" && dictation.Status != "Pending" && !mine)
                        {
                            Error(response, 409, "E010601", "the dictation is not free");
                            return;
                        }
                        dictation.Status = "InProgress";
                        dictation.TypistId = user.Id;
                        break;
                    case "checkin":
                    case "suspend":
                    case "cancel":
                        if (!mine)
                        {
                            Error(response, 409, "E010602", "the dictation is not checked out by this user");
                            return;
                        }
                        dictation.Status = action == "checkin" ? "Finished" : action == "suspend" ? "Pending" : "Uploaded";
                        if (action == "cancel")
                        {
                            dictation.TypistId = null;
                        }
                        break;
                    default:
                        Error(response, 404, "E009404", "no such route");
                        return;
                }
                Json(response, new JsonObject { ["status"] = dictation.Status });
            }
        }

        Dictation Find(string id)
        {
            lock (sync)
            {
                return decimal.TryParse(id, out decimal value) ? dictations.FirstOrDefault(d => d.Id == value) : null;
            }
        }

        Uri ContainerSas()
        {
            var sas = new BlobSasBuilder { BlobContainerName = Container, Resource = "c", ExpiresOn = DateTimeOffset.UtcNow.AddHours(1) };
            sas.SetPermissions(BlobContainerSasPermissions.Create | BlobContainerSasPermissions.Write);
            return new BlobUriBuilder(container.Uri) { Sas = sas.ToSasQueryParameters(credential) }.ToUri();
        }

        Uri BlobSas(string blobName, BlobSasPermissions permissions)
        {
            var blob = container.GetBlobClient(blobName);
            var sas = new BlobSasBuilder { BlobContainerName = Container, BlobName = blobName, Resource = "b", ExpiresOn = DateTimeOffset.UtcNow.AddHours(1) };
            sas.SetPermissions(permissions);
            return new BlobUriBuilder(blob.Uri) { Sas = sas.ToSasQueryParameters(credential) }.ToUri();
        }

        string IssueAccessToken(User user)
        {
            string token = NewToken();
            accessTokens[token] = (user, DateTime.UtcNow + accessTokenLifetime);
            return token;
        }

        static string NewToken()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
        }

        static string Bearer(HttpListenerRequest request)
        {
            string header = request.Headers["Authorization"];
            return header != null && header.StartsWith("Bearer ") ? header.Substring(7).Trim() : null;
        }

        static void Json(HttpListenerResponse response, JsonNode node)
        {
            Write(response, 200, "application/json", node.ToJsonString());
        }

        static void Error(HttpListenerResponse response, int status, string code, string message)
        {
            Write(response, status, "application/json", new JsonObject { ["code"] = code, ["message"] = message }.ToJsonString());
        }

        static void Write(HttpListenerResponse response, int status, string contentType, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = contentType + "; charset=utf-8";
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
            response.Close();
        }
    }
}
