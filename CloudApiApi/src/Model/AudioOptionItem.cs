using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// An option item of an uploaded dictation
    /// </summary>
    [DataContract]
    public partial class AudioOptionItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AudioOptionItem" /> class.
        /// </summary>
        [JsonConstructor]
        protected AudioOptionItem() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioOptionItem" /> class.
        /// </summary>
        public AudioOptionItem(string name = default(string), string id = default(string))
        {
            this.Name = name;
            this.Id = id;
        }

        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [DataMember(Name="name", EmitDefaultValue=false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [DataMember(Name="id", EmitDefaultValue=false)]
        public string Id { get; set; }

    }
}
