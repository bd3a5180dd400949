// Stand-in for the OAuth sign-in library of web mail (SOLLATRAMailOAuth / DSSMailOAuth): web-mail OAuth is not used
// here, so no profile asks for it and no token is ever fetched.
using System;

namespace SOLLATRAMailOAuth
{
    public class OAuthOutlook
    {
        private static readonly OAuthOutlook instance = new OAuthOutlook();

        public static OAuthOutlook GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Whether the profile signs in by OAuth: never, whatever the web-mail type and OAuth setting.
        /// </summary>
        public bool IsUseOAuthCertification(uint webMailType, uint oAuth)
        {
            return false;
        }

        /// <summary>
        /// Would replace the password with an OAuth token; OAuth is not used, so this fails.
        /// </summary>
        public void ExecuteOAuthAndSetTokenToPassword(ref string password)
        {
            throw new NotSupportedException("OAuth sign-in for web mail is not used.");
        }
    }
}

namespace DSSMailOAuth
{
    /// <summary>
    /// The same stand-in under its DSS name.
    /// </summary>
    public class OAuthOutlook : SOLLATRAMailOAuth.OAuthOutlook
    {
    }
}
