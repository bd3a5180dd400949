using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// A work type and its option items
    /// </summary>
    [DataContract]
    public partial class OptionItemList
    {
        /// <summary>
        /// Gets or Sets WorkTypeId
        /// </summary>
        [DataMember(Name="workTypeId", EmitDefaultValue=false)]
        public string WorkTypeId { get; set; }

        /// <summary>
        /// Gets or Sets _OptionItemList
        /// </summary>
        [DataMember(Name="optionItemList", EmitDefaultValue=false)]
        public List<OptionItem> _OptionItemList { get; set; }

    }
}
