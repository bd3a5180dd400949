using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// Partner hierarchy
    /// </summary>
    [DataContract]
    public partial class GetPartnerHierarchyResponse
    {
    }
}
