using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CloudApi.Model
{
    /// <summary>
    /// Answer to an auto-transcription request
    /// </summary>
    [DataContract]
    public partial class RequestAutoTranscriptionResponse
    {
    }
}
