using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// An option item of a work type
    /// </summary>
    [DataContract]
    public partial class OptionItem
    {
        /// <summary>
        /// Gets or Sets Label
        /// </summary>
        [DataMember(Name="label", EmitDefaultValue=false)]
        public string Label { get; set; }

        /// <summary>
        /// Gets or Sets DefaultValue
        /// </summary>
        [DataMember(Name="defaultValue", EmitDefaultValue=false)]
        public string DefaultValue { get; set; }

        /// <summary>
        /// Gets or Sets InitialValueType
        /// </summary>
        [DataMember(Name="initialValueType", EmitDefaultValue=false)]
        public decimal? InitialValueType { get; set; }

    }
}
