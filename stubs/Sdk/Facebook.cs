// Stand-in for the Facebook SDK for Unity (Facebook.Unity): no network. Init succeeds, login signs in a
// local user with the asked permissions, a link share or a Graph API post succeeds locally and is
// recorded in FB.Posts. Callbacks run at once. See README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IGraphResult : IResult { }

    public class AccessToken
    {
        internal readonly List<string> m_Permissions = new List<string>();

        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get { return m_Permissions; } }
    }

    public static class FB
    {
        // Stand-in only: one Graph API post as it was sent.
        public class Post
        {
            public string Id, Query;
            public WWWForm Form;
        }

        // Stand-in only: every successful Graph API post, oldest first.
        public static readonly List<Post> Posts = new List<Post>();

        static FB() { Host.Resetting += Reset; }

        // Host.Reset is a fresh start: not initialized, signed out, nothing posted.
        static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
            Posts.Clear();
            s_LastId = 0;
        }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>
        /// onHideUnity and authResponse are ignored in this stub, and onInitComplete runs before
        /// Init returns, whereas the Facebook SDK initializes asynchronously and calls back later.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
                onInitComplete();
        }

        // App events go nowhere here.
        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// Only contentURL appears in the result: the title, description and photo are ignored, and
        /// no share dialog opens as it does in the Facebook SDK.
        /// </summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "",
            Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Reply(callback, NextId() + " shared " + contentURL);
        }

        /// <summary>
        /// The HTTP method is ignored in this stub: GET and DELETE calls are recorded in Posts and
        /// answered as posted too, and no Graph API request is sent.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, WWWForm formData = null)
        {
            Post post = new Post { Id = NextId(), Query = query, Form = formData };
            Posts.Add(post);
            Reply(callback, post.Id + " posted " + query + ": " + string.Join(", ", formData.fields.Select(f => f.fileName + " (" + f.contents.Length + " bytes)")));
        }

        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            AccessToken token = AccessToken.CurrentAccessToken ?? new AccessToken { UserId = "local-user" };
            foreach (string permission in permissions)
                if (!token.m_Permissions.Contains(permission))
                    token.m_Permissions.Add(permission);
            AccessToken.CurrentAccessToken = token;
            Reply(callback, token.UserId + " logged in with " + string.Join(", ", token.m_Permissions));
        }

        static void Reply<T>(FacebookDelegate<T> callback, string rawResult) where T : IResult
        {
            if (callback != null)
                callback((T)(IResult)new Result { RawResult = rawResult });
        }

        static int s_LastId;

        static string NextId()
        {
            return "local-post-" + ++s_LastId;
        }

        class Result : ILoginResult, IShareResult, IGraphResult
        {
            public string Error { get { return null; } }   // nothing fails offline
            public bool Cancelled { get { return false; } }   // nobody is asked, so nobody cancels
            public string RawResult { get; set; }
        }
    }
}
