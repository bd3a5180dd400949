using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// A new access token
    /// </summary>
    [DataContract]
    public partial class AccessTokenResponse
    {
        /// <summary>
        /// Gets or Sets AccessToken
        /// </summary>
        [DataMember(Name="accessToken", EmitDefaultValue=false)]
        public string AccessToken { get; set; }

    }
}
