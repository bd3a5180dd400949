using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// Request of the license summary
    /// </summary>
    [DataContract]
    public partial class GetLicenseSummaryRequest
    {
    }
}
