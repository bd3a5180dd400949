using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// The signed-in account
    /// </summary>
    [DataContract]
    public partial class GetMyAccountResponse
    {
    }
}
