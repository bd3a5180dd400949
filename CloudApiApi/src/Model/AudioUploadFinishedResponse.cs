using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// Answer to the registration of an uploaded dictation
    /// </summary>
    [DataContract]
    public partial class AudioUploadFinishedResponse
    {
        /// <summary>
        /// Gets or Sets TaskId
        /// </summary>
        [DataMember(Name="taskId", EmitDefaultValue=false)]
        public decimal? TaskId { get; set; }

        /// <summary>
        /// Gets or Sets IsDictation
        /// </summary>
        [DataMember(Name="isDictation", EmitDefaultValue=false)]
        public bool? IsDictation { get; set; }

        /// <summary>
        /// Gets or Sets IsAutoTranscription
        /// </summary>
        [DataMember(Name="isAutoTranscription", EmitDefaultValue=false)]
        public bool? IsAutoTranscription { get; set; }

    }
}
