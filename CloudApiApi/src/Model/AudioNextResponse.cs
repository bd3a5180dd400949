using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// The next audio file
    /// </summary>
    [DataContract]
    public partial class AudioNextResponse
    {
        /// <summary>
        /// Gets or Sets NextFileId
        /// </summary>
        [DataMember(Name="nextFileId", EmitDefaultValue=false)]
        public decimal? NextFileId { get; set; }

    }
}
