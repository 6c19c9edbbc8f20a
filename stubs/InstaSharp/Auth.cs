// Stand-in for InstaSharp.Auth and InstaSharp.AuthInfo of the InstaSharp client (not served; the
// Instagram sign-in it uses was retired): the stand-in grants at once. AuthLink leads straight to the
// redirect address with a fresh code, and RequestToken turns a code into a token of the local API.
using System;
using System.Collections.Generic;

namespace InstaSharp
{
    public class Auth
    {
        public enum Scope
        {
            basic
        }

        readonly InstagramConfig config;

        public Auth(InstagramConfig config)
        {
            this.config = config;
        }

        public static string AuthLink(string instagramOAuthUri, string clientId, string callbackUri, List<Scope> scopes)
        {
            return callbackUri.TrimEnd('/') + "/?code=" + Guid.NewGuid().ToString("N");
        }

        public AuthInfo RequestToken(string code)
        {
            if (string.IsNullOrEmpty(code))
                throw new ArgumentException("code");
            return new AuthInfo { Access_Token = config.ClientId + "." + code };
        }
    }

    public class AuthInfo
    {
        public string Access_Token { get; set; }
    }
}
