using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// The converted voice file
    /// </summary>
    [DataContract]
    public partial class ConvertAudioFileResponse
    {
        /// <summary>
        /// Gets or Sets VoiceFileName
        /// </summary>
        [DataMember(Name="voiceFileName", EmitDefaultValue=false)]
        public string VoiceFileName { get; set; }

    }
}
