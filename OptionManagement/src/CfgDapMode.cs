/*
 * Typed view of a Mode settings document holding the latest login's mode, time, access token,
 * refresh token and language. Getters never throw on bad stored text: an unreadable mode becomes
 * CloudUserType.Unknown, and an unreadable or blank time becomes null. The time is written and
 * read with the invariant culture, so the stored text does not depend on the machine's regional
 * settings.
 */
using System;
using System.Xml;
using System.Globalization;

namespace OptionManagement
{
    public class CfgDapMode : CfgElementBase
    {
        private const string cstrLatestLoginModeXPath = "/Mode/LatestLoginMode";
        private const string cstrLatestLoginTimeXPath = "/Mode/LatestLoginTime";
        private const string cstrLatestLoginAccessTokenXPath = "/Mode/LatestLoginAccessToken";
        private const string cstrLatestLoginRefreshTokenXPath = "/Mode/LatestLoginRefreshToken";
        private const string cstrLatestLoginLanguageXPath = "/Mode/LatestLoginLanguage";

       

        public CloudUserType LatestLoginMode
        {
            get
            {
                var strValue = getValue(cstrLatestLoginModeXPath);
                var emValue = CloudUserType.Unknown;
                try
                {
                    // Enum.Parse here is case-sensitive and also accepts numeric text, including
                    // numbers that match no defined member; null or unmatched names throw and end
                    // as Unknown.
                    emValue = (CloudUserType)Enum.Parse(typeof(CloudUserType), strValue);
                }
                catch
                {
                    emValue = CloudUserType.Unknown;
                }

                return emValue;
            }
            set { setValue(cstrLatestLoginModeXPath, value.ToString()); }
        }


        public DateTime? LatestLoginTime
        {
            get
            {
                var strValue = getValue(cstrLatestLoginTimeXPath);
                DateTime? loginTime = null;
                try
                {
                    // Missing, empty or whitespace-only text leaves the result null without
                    // attempting a parse.
                    if (!string.IsNullOrWhiteSpace(strValue))
                    {
                        DateTime dt;
                        // Parsing with the invariant culture matches the format the setter writes,
                        // so the round trip works on any machine culture.
                        if (DateTime.TryParse(strValue, CultureInfo.InvariantCulture,
                                              DateTimeStyles.None, out dt))
                        {
                            loginTime = dt;
                        }
                    }
                }
                catch
                {
                    loginTime = null;
                }
                return loginTime;
            }
            set
            {
                // Invariant "G" formatting stores MM/dd/yyyy HH:mm:ss, so fractional seconds and
                // DateTimeKind are lost on the round trip; null is handed to setValue as is.
                string strValue = (value != null ?
                    value.Value.ToString(CultureInfo.InvariantCulture)
                    : null);

                setValue(cstrLatestLoginTimeXPath, strValue);
            }
        }

        public string LatestLoginAccessToken
        {
            get { return getValue(cstrLatestLoginAccessTokenXPath); }
            // Tokens are stored and returned exactly as given; this class does no encoding of
            // them.
            set { setValue(cstrLatestLoginAccessTokenXPath, value); }
        }

        public string LatestLoginRefreshToken
        {
            get { return getValue(cstrLatestLoginRefreshTokenXPath); }
            set { setValue(cstrLatestLoginRefreshTokenXPath, value); }
        }

        public string LatestLoginLanguage
        {
            get { return getValue(cstrLatestLoginLanguageXPath); }
            set { setValue(cstrLatestLoginLanguageXPath, value); }
        }


        public CfgDapMode(XmlDocument xmlDoc)
            : base(xmlDoc)
        { }
    }
}
