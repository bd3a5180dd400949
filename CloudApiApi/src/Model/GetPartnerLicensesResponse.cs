using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// Partner licenses
    /// </summary>
    [DataContract]
    public partial class GetPartnerLicensesResponse
    {
    }
}
