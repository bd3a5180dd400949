using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// Answer to a task status change
    /// </summary>
    [DataContract]
    public partial class ChangeStatusResponse
    {
    }
}
