using System;
using System.Collections.Generic;

namespace CloudApi.Client
{
    /// <summary>
    /// Represents a set of configuration settings
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// Default creation of exceptions for a given method name and response object
        /// </summary>
        public static readonly ExceptionFactory DefaultExceptionFactory = (methodName, response) =>
        {
            var status = (int)response.StatusCode;
            if (status >= 400)
            {
                return new ApiException(status,
                    string.Format("Error calling {0}: {1}", methodName, response.Content),
                    response.Content);
            }
            if (status == 0)
            {
                return new ApiException(status,
                    string.Format("Error calling {0}: {1}", methodName, response.ErrorMessage), response.ErrorMessage);
            }
            return null;
        };

        private string _basePath;
        private ApiClient _apiClient;

        /// <summary>
        /// Initializes a new instance of the <see cref="Configuration" /> class
        /// </summary>
        public Configuration()
        {
            DefaultHeader = new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets or sets the base path for API access. A new ApiClient is made for the path.
        /// </summary>
        public string BasePath
        {
            get { return _basePath; }
            set
            {
                _basePath = value;
                _apiClient = new ApiClient(_basePath) { Configuration = this };
            }
        }

        /// <summary>
        /// Gets the API client.
        /// </summary>
        public ApiClient ApiClient
        {
            get { return _apiClient; }
        }

        /// <summary>
        /// Gets or sets the default header.
        /// </summary>
        public IDictionary<string, string> DefaultHeader { get; set; }

        /// <summary>
        /// Gets or sets the access token for OAuth2 authentication (sent as a Bearer token).
        /// </summary>
        public string AccessToken { get; set; }
    }
}
