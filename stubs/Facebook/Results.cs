// Stands in for the Facebook SDK's result types (Facebook.Unity): IResult and its login, graph, share and app-request forms.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public delegate void InitDelegate();

    public enum HttpMethod { GET, POST }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { Texture2D Texture { get; } }
    public interface IShareResult : IResult { }
    public interface IAppRequestResult : IResult { }

    public class AccessToken
    {
        public AccessToken(string userId, IEnumerable<string> permissions)
        {
            UserId = userId;
            Permissions = permissions;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; }
        public IEnumerable<string> Permissions { get; }
    }

    /// <summary>One result class for every kind of call; RawResult is the JSON of ResultDictionary.</summary>
    internal class Result : ILoginResult, IGraphResult, IShareResult, IAppRequestResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public Texture2D Texture { get; set; }
    }

    public static class Utilities
    {
        /// <summary>Typed lookup the SDK adds to result dictionaries (TryGetValue(key, out string)).</summary>
        public static bool TryGetValue<T>(this IDictionary<string, object> dictionary, string key, out T value)
        {
            if (dictionary.TryGetValue(key, out object o) && o is T t)
            {
                value = t;
                return true;
            }
            value = default(T);
            return false;
        }
    }
}
