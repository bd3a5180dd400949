using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// Where to download the template of a dictation (a SAS URL of a blob)
    /// </summary>
    [DataContract]
    public partial class TemplateDownloadLocationResponse
    {
        /// <summary>
        /// Gets or Sets Url
        /// </summary>
        [DataMember(Name="url", EmitDefaultValue=false)]
        public string Url { get; set; }

    }
}
