// Stand-in for the Facebook SDK (Facebook.Unity), not the SDK: only its share. Sign-in and the
// social services are not rebuilt, so a share answers as a user who cancelled it.
using System;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public interface IShareResult
    {
        bool Cancelled { get; }
    }

    public static class FB
    {
        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            if (callback != null)
                callback(new ShareResult());
        }

        private class ShareResult : IShareResult
        {
            public bool Cancelled
            {
                get { return true; }
            }
        }
    }
}
