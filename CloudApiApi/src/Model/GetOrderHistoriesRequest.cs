using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// Request of the order histories
    /// </summary>
    [DataContract]
    public partial class GetOrderHistoriesRequest
    {
    }
}
