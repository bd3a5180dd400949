using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// Request of an auto-transcription
    /// </summary>
    [DataContract]
    public partial class RequestAutoTranscriptionRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestAutoTranscriptionRequest" /> class.
        /// </summary>
        [JsonConstructor]
        protected RequestAutoTranscriptionRequest() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestAutoTranscriptionRequest" /> class.
        /// </summary>
        public RequestAutoTranscriptionRequest(decimal? taskId = default(decimal?), string voiceFileName = default(string), string audioFormat = default(string), string language = default(string), bool? isDictation = default(bool?))
        {
            this.TaskId = taskId;
            this.VoiceFileName = voiceFileName;
            this.AudioFormat = audioFormat;
            this.Language = language;
            this.IsDictation = isDictation;
        }

        /// <summary>
        /// Gets or Sets TaskId
        /// </summary>
        [DataMember(Name="taskId", EmitDefaultValue=false)]
        public decimal? TaskId { get; set; }

        /// <summary>
        /// Gets or Sets VoiceFileName
        /// </summary>
        [DataMember(Name="voiceFileName", EmitDefaultValue=false)]
        public string VoiceFileName { get; set; }

        /// <summary>
        /// Gets or Sets AudioFormat
        /// </summary>
        [DataMember(Name="audioFormat", EmitDefaultValue=false)]
        public string AudioFormat { get; set; }

        /// <summary>
        /// Gets or Sets Language
        /// </summary>
        [DataMember(Name="language", EmitDefaultValue=false)]
        public string Language { get; set; }

        /// <summary>
        /// Gets or Sets IsDictation
        /// </summary>
        [DataMember(Name="isDictation", EmitDefaultValue=false)]
        public bool? IsDictation { get; set; }

    }
}
