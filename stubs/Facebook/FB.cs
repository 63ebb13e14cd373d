// Stands in for the Facebook SDK's FB class (Facebook.Unity): a local sign-in, by default one player with no friends; calls answer on the next frame from their own input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        /// <summary>WORDCROSSY_FACEBOOK ("id=name,id=name,..."): the signed-in player, then his contacts; an id longer than 30 characters is an invitable contact.</summary>
        static readonly string[][] People = (Environment.GetEnvironmentVariable("WORDCROSSY_FACEBOOK") ?? "100000000000001=Local Player").Split(',').Select(p => p.Split('=')).ToArray();
        static readonly string LocalUserId = People[0][0];
        static readonly string LocalUserName = People[0][1];
        /// <summary>The granted permissions, kept like the SDK keeps its token so a login survives a restart.</summary>
        const string TokenKey = "FacebookStandIn.Permissions";

        static readonly List<int> postedScores = new List<int>();
        static int requestCount;
        static int postCount;

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete = null)
        {
            Later(() =>
            {
                string saved = PlayerPrefs.GetString(TokenKey, string.Empty);
                if (saved.Length > 0)
                {
                    AccessToken.CurrentAccessToken = new AccessToken(LocalUserId, saved.Split(','));
                }
                onInitComplete?.Invoke();
            });
        }

        /// <summary>
        /// No login dialog appears: every permission asked for is granted at once and saved, so the
        /// player can never cancel or refuse one as with the SDK.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            List<string> granted = (permissions ?? new[] { "public_profile" }).ToList();
            Later(() =>
            {
                AccessToken.CurrentAccessToken = new AccessToken(LocalUserId, granted);
                PlayerPrefs.SetString(TokenKey, string.Join(",", granted));
                PlayerPrefs.Save();
                var data = new Dictionary<string, object> { { "user_id", LocalUserId }, { "access_token", "local-" + LocalUserId }, { "granted_permissions", string.Join(",", granted) } };
                callback?.Invoke(Answer(data, new Result()));
            });
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("FB.LogAppEvent " + logEvent + " " + valueToSum + " " + JsonConvert.SerializeObject(parameters));
        }

        /// <summary>
        /// The query is answered from the local list when API is called, not when the callback
        /// runs; the SDK sends it to the Graph API.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Result result = Graph(query, method, formData);
            Later(() => callback?.Invoke(result));
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            List<string> ids = (to ?? Enumerable.Empty<string>()).ToList();
            var answer = new Dictionary<string, object>();
            var result = new Result();
            if (ids.Count == 0)
            {
                // No recipients given: the player has no friends to pick, so the dialog closes unsent.
                answer["cancelled"] = true;
                result.Cancelled = true;
            }
            else
            {
                answer["request"] = (1000000000L + ++requestCount).ToString();
                answer["to"] = string.Join(",", ids);
            }
            Later(() => callback?.Invoke(Answer(answer, result)));
        }

        /// <summary>
        /// No share dialog appears: the link is only logged and every share succeeds with a made-up
        /// post id, while the SDK lets the user cancel.
        /// </summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Debug.Log("FB.ShareLink " + contentURL);
            string postId = LocalUserId + "_" + ++postCount;
            Later(() => callback?.Invoke(Answer(new Dictionary<string, object> { { "postId", postId } }, new Result())));
        }

        /// <summary>Answers the Graph paths the game asks for; anything else is an error, as Graph answers unknown paths.</summary>
        static Result Graph(string query, HttpMethod method, IDictionary<string, string> formData)
        {
            // Only the sign-in is checked, not the granted permissions, so every path below
            // answers whatever permissions the login asked for.
            if (!IsLoggedIn)
            {
                return new Result { Error = "An active access token must be used to query information about the current user." };
            }
            string path = query.Split('?')[0].Trim('/');
            string args = query.Contains("?") ? query.Substring(query.IndexOf('?') + 1) : string.Empty;
            var data = new Dictionary<string, object>();
            var result = new Result();
            if (path.EndsWith("/picture"))
            {
                string id = path.Substring(0, path.Length - "/picture".Length);
                int w = Number(args, "width"), h = Number(args, "height");
                data["data"] = Picture(id == "me" ? LocalUserId : id, w, h);
                // The texture is a blank one of the asked size, not the downloaded picture the SDK
                // gives.
                result.Texture = new Texture2D(w, h);
            }
            else if (path == "me")
            {
                foreach (string field in Regex.Match(args, @"fields=([^&]*)").Groups[1].Value.Split(','))
                {
                    if (field == "id") data["id"] = LocalUserId;
                    else if (field == "name") data["name"] = LocalUserName;
                    else if (field.StartsWith("picture")) data["picture"] = new Dictionary<string, object> { { "data", Picture(LocalUserId, Number(field, "width"), Number(field, "height")) } };
                }
            }
            else if (path == "me/friends" || path == "me/invitable_friends")
            {
                data["data"] = People.Skip(1).Where(p => p[0].Length > 30 == (path == "me/invitable_friends"))
                    .Select(p => new Dictionary<string, object> { { "id", p[0] }, { "name", p[1] }, { "picture", new Dictionary<string, object> { { "data", Picture(p[0], 120, 120) } } } }).ToList<object>();
            }
            else if (path == "me/scores" && method == HttpMethod.POST)
            {
                postedScores.Add(int.Parse(formData["score"]));
                data["success"] = true;
            }
            else if (path == "app/scores")
            {
                data["data"] = postedScores.Count == 0 ? new List<object>() : new List<object>
                {
                    new Dictionary<string, object> { { "score", postedScores.Max() }, { "user", new Dictionary<string, object> { { "id", LocalUserId }, { "name", LocalUserName } } } }
                };
            }
            else
            {
                return new Result { Error = "Unsupported get request. Unknown path: /" + path };
            }
            return Answer(data, result);
        }

        static Dictionary<string, object> Picture(string id, int width, int height)
        {
            string url = string.Format("https://graph.facebook.com/{0}/picture?width={1}&height={2}", id, width, height);
            return new Dictionary<string, object> { { "url", url }, { "width", width }, { "height", height }, { "is_silhouette", true } };
        }

        static int Number(string text, string name)
        {
            Match m = Regex.Match(text, name + @"[=(](\d+)");
            return m.Success ? int.Parse(m.Groups[1].Value) : 50;
        }

        static Result Answer(Dictionary<string, object> data, Result result)
        {
            result.ResultDictionary = data;
            result.RawResult = JsonConvert.SerializeObject(data);
            return result;
        }

        /// <summary>The SDK answers through the native side, so callbacks arrive on a later frame (an exception is logged by the frame loop).</summary>
        static void Later(Action action)
        {
            Action handler = null;
            handler = () =>
            {
                Engine.FrameUpdate -= handler;
                action();
            };
            Engine.FrameUpdate += handler;
        }
    }
}
