using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// Registration of an uploaded dictation
    /// </summary>
    [DataContract]
    public partial class AudioUploadFinishedRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AudioUploadFinishedRequest" /> class.
        /// </summary>
        [JsonConstructor]
        protected AudioUploadFinishedRequest() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioUploadFinishedRequest" /> class.
        /// </summary>
        public AudioUploadFinishedRequest(string url = default(string), string authorId = default(string), string zipfileName = default(string), string duration = default(string), string recordingDate = default(string), string finishedDate = default(string), string uploadDate = default(string), decimal? fileSize = default(decimal?), string priority = default(string), string fileFormat = default(string), string fileComment = default(string), string jobType = default(string), List<AudioOptionItem> optionItemData = default(List<AudioOptionItem>), bool? isFileEncrypted = default(bool?))
        {
            this.Url = url;
            this.AuthorId = authorId;
            this.ZipfileName = zipfileName;
            this.Duration = duration;
            this.RecordingDate = recordingDate;
            this.FinishedDate = finishedDate;
            this.UploadDate = uploadDate;
            this.FileSize = fileSize;
            this.Priority = priority;
            this.FileFormat = fileFormat;
            this.FileComment = fileComment;
            this.JobType = jobType;
            this.OptionItemData = optionItemData;
            this.IsFileEncrypted = isFileEncrypted;
        }

        /// <summary>
        /// Gets or Sets Url
        /// </summary>
        [DataMember(Name="url", EmitDefaultValue=false)]
        public string Url { get; set; }

        /// <summary>
        /// Gets or Sets AuthorId
        /// </summary>
        [DataMember(Name="authorId", EmitDefaultValue=false)]
        public string AuthorId { get; set; }

        /// <summary>
        /// Gets or Sets ZipfileName
        /// </summary>
        [DataMember(Name="zipfileName", EmitDefaultValue=false)]
        public string ZipfileName { get; set; }

        /// <summary>
        /// Gets or Sets Duration
        /// </summary>
        [DataMember(Name="duration", EmitDefaultValue=false)]
        public string Duration { get; set; }

        /// <summary>
        /// Gets or Sets RecordingDate
        /// </summary>
        [DataMember(Name="recordingDate", EmitDefaultValue=false)]
        public string RecordingDate { get; set; }

        /// <summary>
        /// Gets or Sets FinishedDate
        /// </summary>
        [DataMember(Name="finishedDate", EmitDefaultValue=false)]
        public string FinishedDate { get; set; }

        /// <summary>
        /// Gets or Sets UploadDate
        /// </summary>
        [DataMember(Name="uploadDate", EmitDefaultValue=false)]
        public string UploadDate { get; set; }

        /// <summary>
        /// Gets or Sets FileSize
        /// </summary>
        [DataMember(Name="fileSize", EmitDefaultValue=false)]
        public decimal? FileSize { get; set; }

        /// <summary>
        /// Gets or Sets Priority
        /// </summary>
        [DataMember(Name="priority", EmitDefaultValue=false)]
        public string Priority { get; set; }

        /// <summary>
        /// Gets or Sets FileFormat
        /// </summary>
        [DataMember(Name="fileFormat", EmitDefaultValue=false)]
        public string FileFormat { get; set; }

        /// <summary>
        /// Gets or Sets FileComment
        /// </summary>
        [DataMember(Name="fileComment", EmitDefaultValue=false)]
        public string FileComment { get; set; }

        /// <summary>
        /// Gets or Sets JobType
        /// </summary>
        [DataMember(Name="jobType", EmitDefaultValue=false)]
        public string JobType { get; set; }

        /// <summary>
        /// Gets or Sets OptionItemData
        /// </summary>
        [DataMember(Name="optionItemData", EmitDefaultValue=false)]
        public List<AudioOptionItem> OptionItemData { get; set; }

        /// <summary>
        /// Gets or Sets IsFileEncrypted
        /// </summary>
        [DataMember(Name="isFileEncrypted", EmitDefaultValue=false)]
        public bool? IsFileEncrypted { get; set; }

    }
}
