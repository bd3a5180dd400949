using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// Relations of the signed-in user
    /// </summary>
    [DataContract]
    public partial class GetRelationsResponse
    {
        /// <summary>
        /// Gets or Sets AuthorId
        /// </summary>
        [DataMember(Name="authorId", EmitDefaultValue=false)]
        public string AuthorId { get; set; }

        /// <summary>
        /// Gets or Sets AuthorIdList
        /// </summary>
        [DataMember(Name="authorIdList", EmitDefaultValue=false)]
        public List<string> AuthorIdList { get; set; }

        /// <summary>
        /// Gets or Sets WorkTypeList
        /// </summary>
        [DataMember(Name="workTypeList", EmitDefaultValue=false)]
        public List<OptionItemList> WorkTypeList { get; set; }

        /// <summary>
        /// Gets or Sets ActiveWorktype
        /// </summary>
        [DataMember(Name="activeWorktype", EmitDefaultValue=false)]
        public string ActiveWorktype { get; set; }

        /// <summary>
        /// Gets or Sets Prompt
        /// </summary>
        [DataMember(Name="prompt", EmitDefaultValue=false)]
        public bool? Prompt { get; set; }

        /// <summary>
        /// Gets or Sets IsEncrypted
        /// </summary>
        [DataMember(Name="isEncrypted", EmitDefaultValue=false)]
        public bool? IsEncrypted { get; set; }

        /// <summary>
        /// Gets or Sets EncryptionPassword
        /// </summary>
        [DataMember(Name="encryptionPassword", EmitDefaultValue=false)]
        public string EncryptionPassword { get; set; }

    }
}
