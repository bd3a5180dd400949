using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// Request to convert the audio file of a task
    /// </summary>
    [DataContract]
    public partial class ConvertAudioFileRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConvertAudioFileRequest" /> class.
        /// </summary>
        [JsonConstructor]
        protected ConvertAudioFileRequest() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConvertAudioFileRequest" /> class.
        /// </summary>
        public ConvertAudioFileRequest(decimal? taskId = default(decimal?))
        {
            this.TaskId = taskId;
        }

        /// <summary>
        /// Gets or Sets TaskId
        /// </summary>
        [DataMember(Name="taskId", EmitDefaultValue=false)]
        public decimal? TaskId { get; set; }

    }
}
