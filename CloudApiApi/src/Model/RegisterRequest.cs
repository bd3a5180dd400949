using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// Registration of a push notification channel
    /// </summary>
    [DataContract]
    public partial class RegisterRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterRequest" /> class.
        /// </summary>
        [JsonConstructor]
        protected RegisterRequest() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterRequest" /> class.
        /// </summary>
        public RegisterRequest(string pns = default(string), string handler = default(string))
        {
            this.Pns = pns;
            this.Handler = handler;
        }

        /// <summary>
        /// Gets or Sets Pns
        /// </summary>
        [DataMember(Name="pns", EmitDefaultValue=false)]
        public string Pns { get; set; }

        /// <summary>
        /// Gets or Sets Handler
        /// </summary>
        [DataMember(Name="handler", EmitDefaultValue=false)]
        public string Handler { get; set; }

    }
}
