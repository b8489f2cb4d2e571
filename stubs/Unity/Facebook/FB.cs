// Stand-in for the Facebook SDK for Unity (Facebook.Unity): signs in as the player's --fb account, shares succeed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IShareResult : IResult { string PostId { get; } }

    class Result : ILoginResult, IGraphResult, IShareResult
    {
        public string Error { get; set; }
        /// <summary>
        /// This is always false here, while the SDK sets it when the user closes a login or share
        /// dialog.
        /// </summary>
        public bool Cancelled => false;
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public string PostId { get; set; }
    }

    public static class FB
    {
        static int posts;

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            Host.Post(() => onInitComplete());
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var r = new Result();
            Host.Post(() => callback(r));
        }

        /// <summary>
        /// Only queries starting with /me are answered, always with just id and name, and the
        /// method is ignored. The SDK forwards any query and method to the Graph API.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            var r = new Result();
            if (query.StartsWith("/me")) r.ResultDictionary = new Dictionary<string, object> { { "id", Host.FbId }, { "name", Host.FbName } };
            else r.Error = "unsupported query " + query;
            Host.Post(() => callback(r));
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            Share("[Facebook] feed " + link + " \"" + linkName + "\" " + linkCaption + " / " + linkDescription + " picture " + picture, callback);
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Share("[Facebook] feed link " + contentURL + " \"" + contentTitle + "\" " + contentDescription + " photo " + photoURL, callback);
        }

        static void Share(string line, FacebookDelegate<IShareResult> callback)
        {
            Debug.Log(line);
            var r = new Result { PostId = Host.FbId + "_" + (++posts) };
            Host.Post(() => callback(r));
        }
    }
}
