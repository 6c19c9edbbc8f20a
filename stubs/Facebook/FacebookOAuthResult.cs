// Stand-in for Facebook.FacebookOAuthResult of the Facebook C# SDK: the outcome of a sign-in, a
// token with its expiry or the error the login window reports.
using System;

namespace Facebook
{
    public class FacebookOAuthResult
    {
        public bool IsSuccess { get { return !string.IsNullOrEmpty(AccessToken); } }
        public string AccessToken { get; internal set; }
        public DateTime Expires { get; internal set; }
        public string Error { get; internal set; }
        public string ErrorDescription { get; internal set; }
        public string ErrorReason { get; internal set; }
    }
}
