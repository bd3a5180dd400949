// Stands in for com.pelnotia.Service.Communication, which decrypts olservice.dat into the service
// settings XML. It decodes nothing: it builds this machine's settings, with the feed URLs under the
// base URL in the DORVIREL_SERVICE_URL environment variable (default http://127.0.0.1:8090/), and the
// cloud login URL (the CloudServer stand-in) in DORVIREL_CLOUD_URL (default http://127.0.0.1:8091/).
using System;

namespace com.pelnotia.Service
{
    public class Communication
    {
        /// <summary>
        /// The service settings XML; the file at path is not read.
        /// </summary>
        public string ConfigLoad(string path)
        {
            string baseUrl = Environment.GetEnvironmentVariable("DORVIREL_SERVICE_URL") ?? "http://127.0.0.1:8090/";
            string cloudUrl = Environment.GetEnvironmentVariable("DORVIREL_CLOUD_URL") ?? "http://127.0.0.1:8091/";
            return "<services><dss_service_info>"
                + "<software_update_info><url>" + baseUrl + "software_update.xml</url></software_update_info>"
                + "<firmware_update_info><url>" + baseUrl + "firmware_download.xml</url></firmware_update_info>"
                + "<dorvetro_cloud_login><url>" + cloudUrl + "</url></dorvetro_cloud_login>"
                + "</dss_service_info></services>";
        }
    }
}
