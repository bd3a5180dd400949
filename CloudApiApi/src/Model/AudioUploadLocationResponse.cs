using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// Where to upload a dictation (a SAS URL of a container)
    /// </summary>
    [DataContract]
    public partial class AudioUploadLocationResponse
    {
        /// <summary>
        /// Gets or Sets Url
        /// </summary>
        [DataMember(Name="url", EmitDefaultValue=false)]
        public string Url { get; set; }

    }
}
