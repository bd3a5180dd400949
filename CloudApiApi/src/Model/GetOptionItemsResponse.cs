using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// Option items of a work type
    /// </summary>
    [DataContract]
    public partial class GetOptionItemsResponse
    {
    }
}
