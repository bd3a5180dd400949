using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// Request of the partner licenses
    /// </summary>
    [DataContract]
    public partial class GetPartnerLicensesRequest
    {
    }
}
