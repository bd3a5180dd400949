using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// License summary
    /// </summary>
    [DataContract]
    public partial class GetLicenseSummaryResponse
    {
    }
}
