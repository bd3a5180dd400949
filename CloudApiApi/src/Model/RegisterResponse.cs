using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// Answer to a notification registration
    /// </summary>
    [DataContract]
    public partial class RegisterResponse
    {
    }
}
