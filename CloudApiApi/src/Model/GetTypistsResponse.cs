using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// Typists of the account
    /// </summary>
    [DataContract]
    public partial class GetTypistsResponse
    {
        /// <summary>
        /// Gets or Sets Typists
        /// </summary>
        [DataMember(Name="typists", EmitDefaultValue=false)]
        public List<Typist> Typists { get; set; }

    }
}
