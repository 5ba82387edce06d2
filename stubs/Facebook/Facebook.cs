// Stand-in for the Facebook SDK for Unity (Facebook.Unity): not rebuilt. FB.Init succeeds; login
// succeeds only when the JSON file named by the FACEBOOK_GRAPH environment variable exists (keys are
// graph paths such as "me" and "me/invitable_friends"), and FB.API answers from it; without the file
// login answers cancelled. AppRequest answers with the recipients it was given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
    public enum HttpMethod { GET, POST, DELETE }
    public enum OGActionType { SEND, ASKFOR, TURN }

    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult { string Error { get; } string RawResult { get; } bool Cancelled { get; } }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IAppRequestResult : IResult { IEnumerable<string> To { get; } }
    public interface IShareResult : IResult { }
    public interface IPayResult : IResult { long ErrorCode { get; } }

    class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult, IPayResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; } = "";
        public bool Cancelled { get; set; }
        public IEnumerable<string> To { get; set; } = new string[0];
        public long ErrorCode { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
        public override string ToString() { return "AccessToken(" + UserId + ")"; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }
        /// <summary>
        /// The id is fixed here, whereas the SDK gives the app id from the project's Facebook
        /// settings.
        /// </summary>
        public static string AppId { get { return "console-app"; } }

        static FB() { UnityEngine.EngineLoop.Unloaded += () => { IsInitialized = false; IsLoggedIn = false; AccessToken.CurrentAccessToken = null; }; }

        static JsonElement? Graph()
        {
            var path = Environment.GetEnvironmentVariable("FACEBOOK_GRAPH");
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return null;
            return JsonDocument.Parse(File.ReadAllText(path)).RootElement;
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp() { }
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Console.WriteLine("[facebook event] " + logEvent);
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            var graph = Graph();
            JsonElement me;
            if (graph != null && graph.Value.TryGetProperty("me", out me))
            {
                IsLoggedIn = true;
                AccessToken.CurrentAccessToken = new AccessToken { UserId = me.GetProperty("id").GetString(), Permissions = permissions ?? new string[0] };
                if (callback != null) callback(new Result { RawResult = "{\"user_id\":\"" + AccessToken.CurrentAccessToken.UserId + "\"}" });
            }
            else if (callback != null) callback(new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" });
        }

        public static void LogOut() { IsLoggedIn = false; AccessToken.CurrentAccessToken = null; }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            var graph = Graph();
            // HttpMethod and formData are ignored, so POST and DELETE only read the graph file as
            // GET does, where the SDK sends them to the Graph API.
            var key = query.Split('?')[0].Trim('/');
            JsonElement node;
            var result = IsLoggedIn && graph != null && graph.Value.TryGetProperty(key, out node)
                ? new Result { RawResult = node.GetRawText() }
                : new Result { Error = "no graph answer for " + key };
            if (callback != null) callback(result);
        }

        public static void AppRequest(string message, OGActionType? actionType, string objectId, IEnumerable<string> to,
            string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            var list = to == null ? new List<string>() : to.ToList();
            Console.WriteLine("[facebook request] " + message + " to " + string.Join(",", list));
            if (callback != null) callback(new Result { To = list, RawResult = "{\"to\":\"" + string.Join(",", list) + "\"}" });
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            // Sharing always answers cancelled here without showing anything, where the SDK opens
            // its share dialog.
            if (callback != null) callback(new Result { Cancelled = true });
        }

        public static class Canvas
        {
            public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null,
                string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate<IPayResult> callback = null)
            {
                // Paying always answers cancelled here and nothing is charged, where the SDK opens
                // the payment dialog.
                if (callback != null) callback(new Result { Cancelled = true, ErrorCode = 1383010 });
            }
        }
    }
}
