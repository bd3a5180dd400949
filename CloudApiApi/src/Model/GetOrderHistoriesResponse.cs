using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// Order histories
    /// </summary>
    [DataContract]
    public partial class GetOrderHistoriesResponse
    {
    }
}
