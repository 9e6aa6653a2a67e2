// Stand-in for the game's REST server (a Parse-style backend with cloud functions) and its update server; see README.
// Plain and in memory: it answers what RestAPI/Module/RestAPIController.cs and its callers send, on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public static class Server
    {
        /// <summary>The version file the update check reads (its version is at most StartUpChecker.versionNumber, 3, to go on).</summary>
        private static readonly string VersionFile = System.IO.Path.Combine(AppContext.BaseDirectory, "version_android.txt");
        /// <summary>Path the update check asks for once the engine stand-in's WWW has put GAME_SERVER_URL in front.</summary>
        public const string VersionPath = "/game/version_android.txt";

        private const string DATE_FORMAT = "yyyy-MM-dd'T'HH:mm:ss.fff'Z'";
        private const string USER_CLASS = "_User";
        private const string FACEBOOK_CLASS = "Facebook";
        private const string STATE_ASK = "PendingResponse";
        private const string STATE_GIFT = "Gift";

        private static readonly object gate = new object();
        private static HttpListener listener;
        private static string baseUrl;

        // In-memory store, guarded by gate.
        private static Dictionary<string, Dictionary<string, JsonObject>> classes;
        private static Dictionary<string, string> sessions;                        // session token -> user objectId
        private static Dictionary<string, Dictionary<string, JsonObject>> scores;  // world -> playerID -> leaderboard row
        private static Dictionary<string, JsonNode> lastExp;                       // playerID -> exp sent with the last score
        private static List<JsonObject> heartRequests;
        private static int idCounter;
        private static string storeFile;                                          // where the store is kept between runs, or null

        /// <summary>
        /// Starts the server (port 0 picks a free one) and returns its base URL, e.g. http://127.0.0.1:5080.
        /// With a store file, what it is sent is read from it at the start and written back after each change.
        /// </summary>
        public static string Start(int port = 0, string storeFile = null)
        {
            lock (gate)
            {
                if (listener != null) return baseUrl;
                if (port == 0) port = FreePort();
                string url = "http://127.0.0.1:" + port.ToString(CultureInfo.InvariantCulture);
                var l = new HttpListener();
                l.Prefixes.Add(url + "/");
                l.Start();
                listener = l;
                baseUrl = url;
                classes = new Dictionary<string, Dictionary<string, JsonObject>>();
                sessions = new Dictionary<string, string>();
                scores = new Dictionary<string, Dictionary<string, JsonObject>>();
                lastExp = new Dictionary<string, JsonNode>();
                heartRequests = new List<JsonObject>();
                idCounter = 0;
                Server.storeFile = storeFile;
                Load();
                var thread = new Thread(() => Serve(l)) { IsBackground = true, Name = "GameServer" };
                thread.Start();
                Console.WriteLine("[GameServer] listening on " + url);
                return url;
            }
        }

        public static void Stop()
        {
            HttpListener l;
            lock (gate)
            {
                l = listener;
                listener = null;
                baseUrl = null;
            }
            if (l == null) return;
            try { l.Stop(); l.Close(); } catch (Exception) { }
            Console.WriteLine("[GameServer] stopped");
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static void Serve(HttpListener l)
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = l.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(delegate { Handle(context); });
            }
        }

        private static void Load()
        {
            if (storeFile == null || !System.IO.File.Exists(storeFile)) return;
            JsonObject store = JsonNode.Parse(System.IO.File.ReadAllText(storeFile)).AsObject();
            classes = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, JsonObject>>>(store["classes"].ToJsonString());
            sessions = JsonSerializer.Deserialize<Dictionary<string, string>>(store["sessions"].ToJsonString());
            scores = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, JsonObject>>>(store["scores"].ToJsonString());
            lastExp = JsonSerializer.Deserialize<Dictionary<string, JsonNode>>(store["lastExp"].ToJsonString());
            heartRequests = JsonSerializer.Deserialize<List<JsonObject>>(store["heartRequests"].ToJsonString());
            idCounter = (int)store["idCounter"];
        }

        private static void Save()
        {
            if (storeFile == null) return;
            var store = new JsonObject
            {
                ["classes"] = JsonSerializer.SerializeToNode(classes), ["sessions"] = JsonSerializer.SerializeToNode(sessions),
                ["scores"] = JsonSerializer.SerializeToNode(scores), ["lastExp"] = JsonSerializer.SerializeToNode(lastExp),
                ["heartRequests"] = JsonSerializer.SerializeToNode(heartRequests), ["idCounter"] = idCounter
            };
            System.IO.File.WriteAllText(storeFile, store.ToJsonString());
        }

        private static void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            int status;
            JsonNode answer;
            try
            {
                string text;
                using (var reader = new System.IO.StreamReader(request.InputStream, Encoding.UTF8))
                {
                    text = reader.ReadToEnd();
                }
                var segments = new List<string>();
                foreach (string s in request.Url.AbsolutePath.Split('/'))
                {
                    if (s.Length > 0) segments.Add(Uri.UnescapeDataString(s));
                }
                lock (gate)
                {
                    // Only the X-Parse-Session-Token header is read here, so any request is
                    // answered; a Parse server also requires the X-Parse-Application-Id header and
                    // refuses a request whose application ID does not match.
                    status = Route(request.HttpMethod, segments, ParseQuery(request.Url.Query), ParseBody(text),
                        request.Headers["X-Parse-Session-Token"], out answer);
                    if (request.HttpMethod != "GET") Save();
                }
            }
            catch (Exception e)
            {
                status = 500;
                answer = Error(1, e.Message);
            }
            Console.WriteLine("[GameServer] " + request.HttpMethod + " " + request.Url.PathAndQuery + " -> " + status);
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(answer.ToJsonString());
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception) { }
        }

        private static int Route(string method, List<string> seg, Dictionary<string, string> query, JsonObject body, string session, out JsonNode answer)
        {
            int n = seg.Count;
            string first = n > 0 ? seg[0] : string.Empty;
            if (method == "GET" && "/" + string.Join("/", seg) == VersionPath)
            {
                answer = JsonNode.Parse(System.IO.File.ReadAllText(VersionFile));
                return 200;
            }
            // Only GET with the credentials in the query string reaches login in this stub; Parse
            // Server also accepts POST /login with them in the body, which here falls through to
            // the 404 route error.
            if (first == "login" && n == 1 && method == "GET")
            {
                return Login(Get(query, "username"), Get(query, "password"), out answer);
            }
            if (first == "users" && n == 1)
            {
                if (method == "POST") return CreateUser(body, out answer);
                if (method == "GET") return Query(USER_CLASS, Get(query, "where"), out answer);
                if (method == "PUT") return UpdateUser(UserOf(session), session, body, out answer);
            }
            if (first == "users" && n == 2)
            {
                string id = seg[1] == "me" ? UserOf(session) : seg[1];
                if (method == "GET") return Fetch(USER_CLASS, id, out answer);
                if (method == "PUT") return UpdateUser(id, session, body, out answer);
                if (method == "DELETE") return DeleteUser(id, session, out answer);
            }
            if (first == "classes" && n == 2)
            {
                if (method == "POST") return Create(seg[1], body, out answer);
                if (method == "GET") return Query(seg[1], Get(query, "where"), out answer);
            }
            if (first == "classes" && n == 3)
            {
                if (method == "GET") return Fetch(seg[1], seg[2], out answer);
                if (method == "PUT") return Update(seg[1], seg[2], body, out answer);
            }
            if (first == "functions" && n == 2 && method == "POST")
            {
                return Function(seg[1], body, out answer);
            }
            answer = Error(404, "No route for " + method + " /" + string.Join("/", seg));
            return 404;
        }

        #region Users and class rows
        private static int CreateUser(JsonObject body, out JsonNode answer)
        {
            string username = Str(body, "username");
            // A missing username or a missing password both give code 200 here, while Parse
            // answers a missing password with its own code, 201.
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(Str(body, "password")))
            {
                answer = Error(200, "username and password are required.");
                return 400;
            }
            if (Find(USER_CLASS, "username", username) != null)
            {
                answer = Error(202, "Account already exists for this username.");
                return 400;
            }
            JsonObject row = NewRow(USER_CLASS, body);
            string token = NewSession(Str(row, "objectId"));
            answer = new JsonObject { ["objectId"] = Str(row, "objectId"), ["createdAt"] = Str(row, "createdAt"), ["sessionToken"] = token };
            return 201;
        }

        private static int Login(string username, string password, out JsonNode answer)
        {
            JsonObject row = Find(USER_CLASS, "username", username ?? string.Empty);
            // The stub compares the password stored as sent, whereas Parse keeps only a hash of
            // it.
            if (row == null || Str(row, "password") != password)
            {
                answer = Error(101, "Invalid username/password.");
                return 404;
            }
            JsonObject result = Public(row);
            result["sessionToken"] = NewSession(Str(row, "objectId"));
            answer = result;
            return 200;
        }

        private static int UpdateUser(string id, string session, JsonObject body, out JsonNode answer)
        {
            if (string.IsNullOrEmpty(id) || UserOf(session) != id)
            {
                answer = Error(206, "A valid session of this user is required.");
                return 403;
            }
            return Update(USER_CLASS, id, body, out answer);
        }

        private static int DeleteUser(string id, string session, out JsonNode answer)
        {
            if (string.IsNullOrEmpty(id) || UserOf(session) != id)
            {
                answer = Error(206, "A valid session of this user is required.");
                return 403;
            }
            Rows(USER_CLASS).Remove(id);
            var stale = new List<string>();
            foreach (var pair in sessions) if (pair.Value == id) stale.Add(pair.Key);
            foreach (string token in stale) sessions.Remove(token);
            answer = new JsonObject();
            return 200;
        }

        private static int Create(string className, JsonObject body, out JsonNode answer)
        {
            JsonObject row = NewRow(className, body);
            answer = new JsonObject { ["objectId"] = Str(row, "objectId"), ["createdAt"] = Str(row, "createdAt") };
            return 201;
        }

        private static int Fetch(string className, string id, out JsonNode answer)
        {
            JsonObject row;
            if (id == null || !Rows(className).TryGetValue(id, out row))
            {
                answer = Error(101, "Object not found.");
                return 404;
            }
            answer = Public(row);
            return 200;
        }

        private static int Update(string className, string id, JsonObject body, out JsonNode answer)
        {
            JsonObject row;
            if (id == null || !Rows(className).TryGetValue(id, out row))
            {
                answer = Error(101, "Object not found.");
                return 404;
            }
            // Each body value replaces the field as sent, so a Parse operation object such as
            // {"__op":"Increment"} or {"__op":"Delete"} is stored literally here instead of being
            // applied.
            foreach (var pair in body)
            {
                if (pair.Key == "objectId" || pair.Key == "createdAt" || pair.Key == "updatedAt") continue;
                row[pair.Key] = pair.Value == null ? null : pair.Value.DeepClone();
            }
            row["updatedAt"] = Now();
            answer = new JsonObject { ["updatedAt"] = Str(row, "updatedAt") };
            return 200;
        }

        /// <summary>where={json}: rows whose fields equal every given field.</summary>
        private static int Query(string className, string where, out JsonNode answer)
        {
            // Each filter field is matched by exact JSON equality only. Parse treats an object
            // value such as {"$gt": 5} or {"$in": [...]} as a constraint, but here that object
            // must equal the stored field as it stands. Parse's order, limit, skip and keys
            // parameters are not read either.
            JsonObject filter = ParseBody(where);
            var results = new JsonArray();
            foreach (JsonObject row in Rows(className).Values)
            {
                bool match = true;
                foreach (var pair in filter)
                {
                    JsonNode value;
                    if (!row.TryGetPropertyValue(pair.Key, out value) || !JsonNode.DeepEquals(value, pair.Value)) { match = false; break; }
                }
                if (match) results.Add(Public(row));
            }
            answer = new JsonObject { ["results"] = results };
            return 200;
        }

        private static JsonObject NewRow(string className, JsonObject body)
        {
            var row = (JsonObject)body.DeepClone();
            string id = NewId();
            row["objectId"] = id;
            row["createdAt"] = Now();
            row["updatedAt"] = Str(row, "createdAt");
            Rows(className)[id] = row;
            return row;
        }

        private static Dictionary<string, JsonObject> Rows(string className)
        {
            Dictionary<string, JsonObject> rows;
            if (!classes.TryGetValue(className, out rows))
            {
                rows = new Dictionary<string, JsonObject>();
                classes[className] = rows;
            }
            return rows;
        }

        private static JsonObject Find(string className, string key, string value)
        {
            foreach (JsonObject row in Rows(className).Values)
            {
                if (Str(row, key) == value) return row;
            }
            return null;
        }

        private static JsonObject Public(JsonObject row)
        {
            var copy = (JsonObject)row.DeepClone();
            copy.Remove("password");
            return copy;
        }

        private static string NewSession(string userId)
        {
            string token = "r:" + Guid.NewGuid().ToString("N");
            sessions[token] = userId;
            return token;
        }

        private static string UserOf(string session)
        {
            string id;
            return session != null && sessions.TryGetValue(session, out id) ? id : null;
        }
        #endregion

        #region Cloud functions
        private static int Function(string name, JsonObject body, out JsonNode answer)
        {
            JsonNode result;
            DateTime now = DateTime.UtcNow;
            switch (name)
            {
                case "GetServerTime":
                    // Days until the weekly tournament resets (Monday 00:00 UTC), 1..7.
                    int days = ((int)DayOfWeek.Monday - (int)now.DayOfWeek + 7) % 7;
                    result = new JsonObject { ["date"] = now.ToString(DATE_FORMAT, CultureInfo.InvariantCulture), ["dateUntilWeekly"] = days == 0 ? 7 : days };
                    break;
                case "GetFreeSummon":
                    // One a day: refused while the time kept in the player's save is ahead. The next free
                    // summon, the next UTC midnight as a UNIX timestamp, is kept in the save the call carries.
                    JsonObject kept = FromBase64Json(Str(PlayerRow(body), "data"), null) as JsonObject;
                    if (kept != null && Num(kept["PREF_NEXT_FREE_SUMMON"]) > new DateTimeOffset(now).ToUnixTimeSeconds())
                    {
                        answer = Error(141, "The free summon is not due yet.");
                        return 400;
                    }
                    long next = new DateTimeOffset(now.Date.AddDays(1)).ToUnixTimeSeconds();
                    JsonObject sent = FromBase64Json(Str(body, "data"), null) as JsonObject;
                    if (sent != null)
                    {
                        sent["PREF_NEXT_FREE_SUMMON"] = next;
                        body["data"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(sent.ToJsonString()));
                    }
                    SavePlayerData(body);
                    result = next;
                    break;
                case "SaveScore":
                    SavePlayerData(body);
                    result = SaveScore(body);
                    break;
                case "GetTournamentLeaderboard":
                    result = Leaderboard(body);
                    break;
                case "AskForHeart":
                    string sender = Str(body, "senderID");
                    heartRequests.Add(NewRequest(sender, Str(body, "recieverID"), STATE_ASK));
                    result = "OK";
                    break;
                case "GetPendingRequest":
                    result = PendingRequests(Str(body, "playerID"));
                    break;
                case "GetReward":
                    result = ClaimRewards(Str(body, "playerID"), body["rewardIDs"] as JsonArray);
                    break;
                default:
                    answer = Error(141, "Invalid function: " + name);
                    return 400;
            }
            answer = new JsonObject { ["result"] = result };
            return 200;
        }

        /// <summary>A function call that carries "data" (the player's save) stores it on the player's row.</summary>
        private static void SavePlayerData(JsonObject body)
        {
            JsonNode data = body["data"];
            JsonObject row = PlayerRow(body);
            if (row == null || data == null) return;
            row["data"] = data.DeepClone();
            row["updatedAt"] = Now();
        }

        /// <summary>The row of the call's player (playerID; a Facebook id when isFacebookUser is "Login").</summary>
        private static JsonObject PlayerRow(JsonObject body)
        {
            string playerID = Str(body, "playerID");
            if (playerID == null) return null;
            return Str(body, "isFacebookUser") == "Login"
                ? Find(FACEBOOK_CLASS, "facebookID", playerID)
                : Find(USER_CLASS, "username", playerID);
        }

        /// <summary>Keeps each player's best score per world; name, exp, hero and team follow the latest run.</summary>
        private static JsonNode SaveScore(JsonObject body)
        {
            string playerID = Str(body, "playerID");
            string world = (Str(body, "world") ?? string.Empty).ToLowerInvariant();
            if (playerID == null || world.Length == 0) return "OK";
            Dictionary<string, JsonObject> board;
            if (!scores.TryGetValue(world, out board))
            {
                board = new Dictionary<string, JsonObject>();
                scores[world] = board;
            }
            JsonObject old;
            double best = Num(body["score"]);
            if (board.TryGetValue(playerID, out old) && Num(old["score"]) > best) best = Num(old["score"]);
            JsonNode exp = body["exp"] == null ? (JsonNode)0 : body["exp"].DeepClone();
            lastExp[playerID] = exp;
            board[playerID] = new JsonObject
            {
                ["playerID"] = playerID,
                ["name"] = Str(body, "name") ?? string.Empty,
                ["score"] = best,
                ["exp"] = exp.DeepClone(),
                ["isGuest"] = Str(body, "isFacebookUser") != "Login",
                ["heroData"] = FromBase64Json(Str(body, "heroData"), new JsonObject()),
                ["teamData"] = FromBase64Json(Str(body, "teamData"), new JsonArray()),
            };
            return "OK";
        }

        private static JsonNode Leaderboard(JsonObject body)
        {
            string playerID = Str(body, "playerID");
            var result = new JsonObject { ["isStart"] = true };
            foreach (string world in new[] { "forest", "desert", "tundra" })
            {
                var rows = new List<JsonObject>();
                Dictionary<string, JsonObject> board;
                if (scores.TryGetValue(world, out board)) rows.AddRange(board.Values);
                rows.Sort(delegate (JsonObject a, JsonObject b) { return Num(b["score"]).CompareTo(Num(a["score"])); });
                var array = new JsonArray();
                foreach (JsonObject row in rows) array.Add(row.DeepClone());
                result[world] = array;
            }
            var friends = new JsonArray();
            var ids = body["facebookIDs"] as JsonArray;
            if (ids != null)
            {
                foreach (JsonNode idNode in ids)
                {
                    string id = idNode == null ? null : idNode.ToString();
                    if (id == null) continue;
                    bool asked = false;
                    foreach (JsonObject r in heartRequests)
                    {
                        if (Str(r, "from") == playerID && Str(r, "to") == id && Str(r, "state") == STATE_ASK) asked = true;
                    }
                    friends.Add(new JsonObject
                    {
                        ["facebookID"] = id,
                        ["facebookName"] = FacebookName(id),
                        ["requestStatus"] = asked ? "RequestUnavilable" : "RequestAvilable",
                        ["XP"] = Exp(id),
                    });
                }
            }
            result["facebook"] = friends;
            return result;
        }

        private static JsonObject NewRequest(string from, string to, string state)
        {
            return new JsonObject
            {
                ["rewardID"] = NewId(),
                ["from"] = from,
                ["to"] = to,
                ["state"] = state,
                ["name"] = FacebookName(from),
                ["exp"] = Exp(from),
            };
        }

        /// <summary>An empty array when nothing waits, otherwise an object keyed by the sender's Facebook ID.</summary>
        private static JsonNode PendingRequests(string playerID)
        {
            var bySender = new JsonObject();
            foreach (JsonObject r in heartRequests)
            {
                if (Str(r, "to") != playerID) continue;
                bySender[Str(r, "from") ?? string.Empty] = new JsonObject
                {
                    ["state"] = Str(r, "state"),
                    ["exp"] = r["exp"].DeepClone(),
                    ["name"] = Str(r, "name"),
                    ["rewardID"] = Str(r, "rewardID"),
                };
            }
            return bySender.Count == 0 ? (JsonNode)new JsonArray() : bySender;
        }

        /// <summary>
        /// Claims the listed requests: a gift gives the player one heart; accepting an ask sends a gift
        /// back to the friend who asked.
        /// </summary>
        private static JsonNode ClaimRewards(string playerID, JsonArray rewardIDs)
        {
            var rewards = new JsonArray();
            if (rewardIDs == null) return rewards;
            foreach (JsonNode idNode in rewardIDs)
            {
                string id = idNode == null ? null : idNode.ToString();
                JsonObject found = null;
                foreach (JsonObject r in heartRequests)
                {
                    if (Str(r, "rewardID") == id && Str(r, "to") == playerID) found = r;
                }
                if (found == null) continue;
                heartRequests.Remove(found);
                if (Str(found, "state") == STATE_ASK)
                {
                    heartRequests.Add(NewRequest(playerID, Str(found, "from"), STATE_GIFT));
                }
                else
                {
                    rewards.Add(new JsonObject { ["type"] = "heart", ["amount"] = 1 });
                }
            }
            return rewards;
        }

        private static string FacebookName(string facebookID)
        {
            JsonObject row = facebookID == null ? null : Find(FACEBOOK_CLASS, "facebookID", facebookID);
            return row == null ? string.Empty : (Str(row, "facebookName") ?? string.Empty);
        }

        private static JsonNode Exp(string playerID)
        {
            JsonNode exp;
            return playerID != null && lastExp.TryGetValue(playerID, out exp) ? exp.DeepClone() : 0;
        }

        /// <summary>The score call sends heroData and teamData as Base64 (UTF-8) of their JSON.</summary>
        private static JsonNode FromBase64Json(string text, JsonNode fallback)
        {
            try
            {
                JsonNode node = JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(text ?? string.Empty)));
                return node ?? fallback;
            }
            catch (Exception)
            {
                return fallback;
            }
        }
        #endregion

        #region Helpers
        private static JsonObject Error(int code, string message)
        {
            return new JsonObject { ["code"] = code, ["error"] = message };
        }

        private static string Now()
        {
            return DateTime.UtcNow.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
        }

        private static string NewId()
        {
            idCounter++;
            return "o" + idCounter.ToString("D6", CultureInfo.InvariantCulture) + Guid.NewGuid().ToString("N").Substring(0, 3);
        }

        private static string Str(JsonObject o, string key)
        {
            JsonNode node;
            if (o == null || !o.TryGetPropertyValue(key, out node) || node == null) return null;
            return node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : null;
        }

        private static double Num(JsonNode node)
        {
            double value;
            if (node == null || node.GetValueKind() != JsonValueKind.Number) return 0;
            return double.TryParse(node.ToJsonString(), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private static string Get(Dictionary<string, string> query, string key)
        {
            string value;
            return query.TryGetValue(key, out value) ? value : null;
        }

        private static Dictionary<string, string> ParseQuery(string query)
        {
            var result = new Dictionary<string, string>();
            foreach (string part in (query ?? string.Empty).TrimStart('?').Split('&'))
            {
                if (part.Length == 0) continue;
                int eq = part.IndexOf('=');
                string key = Uri.UnescapeDataString(eq < 0 ? part : part.Substring(0, eq));
                result[key] = eq < 0 ? string.Empty : Uri.UnescapeDataString(part.Substring(eq + 1));
            }
            return result;
        }

        /// <summary>A JSON object body; anything else (empty, null, not an object) reads as {}.</summary>
        private static JsonObject ParseBody(string text)
        {
            try
            {
                return (string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text) as JsonObject) ?? new JsonObject();
            }
            catch (JsonException)
            {
                return new JsonObject();
            }
        }
        #endregion
    }
}
