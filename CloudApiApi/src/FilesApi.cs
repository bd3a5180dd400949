/*
 * Calls five file endpoints asynchronously and returns their JSON replies as typed models: GETs
 * for an upload location, an author license, and audio and template download locations, plus a
 * POST reporting a finished upload. Each XxxAsync method awaits its WithHttpInfo partner and keeps
 * only the deserialized Data. The WithHttpInfo methods share one path. They copy
 * Configuration.DefaultHeader, pick Accept and Content-Type, and turn optional arguments into
 * query parameters or an x-api-version header. They then serialize a body if there is one, add a
 * Bearer token when set, await ApiClient.CallApiAsync, hand the response to ExceptionFactory and
 * wrap the status, headers and body in an ApiResponse. A null optional argument is left out of the
 * request entirely.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RestSharp;
using CloudApi.Client;
using CloudApi.Model;

namespace CloudApi.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public class FilesApi : IApiAccessor
    {
        /// <summary>
        /// Returns null for every response; the constructor replaces it before any call can run.
        /// </summary>
        private CloudApi.Client.ExceptionFactory _exceptionFactory = (name, response) => null;

        /// <summary>
        /// Initializes a new instance of the <see cref="FilesApi"/> class.
        /// </summary>
        /// <returns></returns>
        public FilesApi(String basePath)
        {
            // Setting BasePath creates the ApiClient every call here goes through; a null or empty
            // base path makes ApiClient throw ArgumentException.
            this.Configuration = new CloudApi.Client.Configuration { BasePath = basePath };

            // The default factory raises ApiException for a status of 400 or above, using the
            // body, and for a status of 0, using ErrorMessage; it returns null otherwise.
            ExceptionFactory = CloudApi.Client.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Gets the base path of the API client.
        /// </summary>
        /// <value>The base path</value>
        public String GetBasePath()
        {
            // Reads the current Configuration, so it follows a replaced Configuration object.
            return this.Configuration.BasePath;
        }

        /// <summary>
        /// Gets or sets the configuration object
        /// </summary>
        /// <value>An instance of the Configuration</value>
        public CloudApi.Client.Configuration Configuration {get; set;}

        /// <summary>
        /// Provides a factory method hook for the creation of exceptions.
        /// </summary>
        public CloudApi.Client.ExceptionFactory ExceptionFactory
        {
            get
            {
                // Only single-target delegates are allowed; with two or more targets, every read
                // throws InvalidOperationException, including the read at each call's factory
                // check.
                if (_exceptionFactory != null && _exceptionFactory.GetInvocationList().Length > 1)
                {
                    throw new InvalidOperationException("Multicast delegate for ExceptionFactory is unsupported.");
                }
                return _exceptionFactory;
            }
            // Null is allowed and disables error conversion, so 4xx and 5xx bodies get
            // deserialized into the response type.
            set { _exceptionFactory = value; }
        }


        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of AudioUploadLocationResponse</returns>
        public async System.Threading.Tasks.Task<AudioUploadLocationResponse> UploadLocationAsync ()
        {
             // Exceptions from UploadLocationAsyncWithHttpInfo surface at this await; status and
             // headers are discarded.
             ApiResponse<AudioUploadLocationResponse> localVarResponse = await UploadLocationAsyncWithHttpInfo();
             return localVarResponse.Data;

        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ApiResponse (AudioUploadLocationResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<AudioUploadLocationResponse>> UploadLocationAsyncWithHttpInfo ()
        {
    
            // This call takes no arguments, so it sends no query parameters, no body and no
            // x-api-version header.
            var path = "/files/audio/upload-location";
    
            // Empty collections rather than null, since PrepareRequest iterates every one of them.
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<KeyValuePair<String, String>>();
            // A copy, so the entries added below never change the shared DefaultHeader dictionary.
            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, FileParameter>();
            // Stays null for this GET, so no request body is attached.
            Object postBody = null;


            // to determine the Content-Type header
            string[] httpContentTypes = new string[] {
            };
            // An empty list makes SelectHeaderContentType fall back to "application/json".
            string httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            string[] httpHeaderAccepts = new string[] {
                "application/json"
            };
            string httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            // Add throws ArgumentException if DefaultHeader already contains "Accept" with the
            // same casing.
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);



            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // The indexer overwrites any Authorization copied from DefaultHeader; with a null
                // or empty token the copied value, if any, is kept.
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) await Configuration.ApiClient.CallApiAsync(path, 
                Method.GET, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            // Kept for the ApiResponse; a status of 0 is what the default factory reports using
            // ErrorMessage.
            int statusCode = (int) response.StatusCode;
            
            
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("UploadLocation", response);
                // Example: a 500 with body "fail" throws ApiException(500, "Error calling
                // UploadLocation: fail", "fail") before deserializing.
                if (exception != null) throw exception;
            }


            // ToDictionary throws ArgumentException on two headers with the same name; invalid
            // JSON for AudioUploadLocationResponse becomes ApiException 500.
            return new ApiResponse<AudioUploadLocationResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (AudioUploadLocationResponse) Configuration.ApiClient.Deserialize(response, typeof(AudioUploadLocationResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of AudioUploadFinishedResponse</returns>
        public async System.Threading.Tasks.Task<AudioUploadFinishedResponse> UploadFinishedAsync (AudioUploadFinishedRequest body, string xApiVersion)
        {
             // Passes both arguments through; a null body makes the awaited task fault with
             // ApiException 400.
             ApiResponse<AudioUploadFinishedResponse> localVarResponse = await UploadFinishedAsyncWithHttpInfo(body, xApiVersion);
             return localVarResponse.Data;

        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ApiResponse (AudioUploadFinishedResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<AudioUploadFinishedResponse>> UploadFinishedAsyncWithHttpInfo (AudioUploadFinishedRequest body, string xApiVersion)
        {
            // verify the required parameter 'body' is set
            if (body == null)
                throw new ApiException(400, "Missing required parameter 'body' when calling FilesApi->UploadFinished");
    
            // From here on the body is known to be non-null; xApiVersion is still optional.
            var path = "/files/audio/upload-finished";
    
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<KeyValuePair<String, String>>();
            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, FileParameter>();
            Object postBody = null;


            // to determine the Content-Type header
            string[] httpContentTypes = new string[] {
                "application/json"
            };
            // "application/json" is in the list, so it is chosen and attached with the serialized
            // body.
            string httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            string[] httpHeaderAccepts = new string[] {
                "application/json"
            };
            string httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);

            if (body != null && body.GetType() != typeof(byte[]))
            {
                // Taken for any non-null model; Newtonsoft produces a JSON string, and a
                // serialization error becomes ApiException 500.
                postBody = Configuration.ApiClient.Serialize(body); // http body (model) parameter
            }
            else
            {
                postBody = body; // byte array
            }
            // Example: xApiVersion "2" is sent unchanged as x-api-version: 2, since
            // ParameterToString returns a string argument as is; null omits the header, and Add
            // throws if DefaultHeader already holds that exact key.
            if (xApiVersion != null) headerParams.Add("x-api-version", Configuration.ApiClient.ParameterToString(xApiVersion)); // header parameter


            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // Uses a different key from x-api-version, so the two header steps can run in
                // either order.
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) await Configuration.ApiClient.CallApiAsync(path, 
                Method.POST, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            int statusCode = (int) response.StatusCode;
            
            
            if (ExceptionFactory != null)
            {
                // The name placed in the error message is "UploadFinished", without the Async
                // suffix.
                Exception exception = ExceptionFactory("UploadFinished", response);
                if (exception != null) throw exception;
            }


            // The reply is parsed as AudioUploadFinishedResponse; a parse failure becomes
            // ApiException 500.
            return new ApiResponse<AudioUploadFinishedResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (AudioUploadFinishedResponse) Configuration.ApiClient.Deserialize(response, typeof(AudioUploadFinishedResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of GetAuthorLicenseResponse</returns>
        public async System.Threading.Tasks.Task<GetAuthorLicenseResponse> FilesControllerGetAuthorLicenseAsync (string authorId, string xApiVersion)
        {
             // Both arguments may be null; each null one is simply omitted from the request.
             ApiResponse<GetAuthorLicenseResponse> localVarResponse = await FilesControllerGetAuthorLicenseAsyncWithHttpInfo(authorId, xApiVersion);
             return localVarResponse.Data;

        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ApiResponse (GetAuthorLicenseResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<GetAuthorLicenseResponse>> FilesControllerGetAuthorLicenseAsyncWithHttpInfo (string authorId, string xApiVersion)
        {
    
            // Neither argument is required, so there is no null check before building the request.
            var path = "/files/author-license";
    
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<KeyValuePair<String, String>>();
            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, FileParameter>();
            Object postBody = null;


            // to determine the Content-Type header
            string[] httpContentTypes = new string[] {
            };
            string httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            string[] httpHeaderAccepts = new string[] {
                "application/json"
            };
            string httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);

            // Example: authorId "a1" yields the single pair ("authorId", "a1"); the empty
            // collection format is never "multi", and a string is not an ICollection, so only one
            // query parameter is produced.
            if (authorId != null) queryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "authorId", authorId)); // query parameter
            // Same header handling as in UploadFinishedAsyncWithHttpInfo: the value is sent
            // unchanged, and a duplicate key in DefaultHeader makes Add throw.
            if (xApiVersion != null) headerParams.Add("x-api-version", Configuration.ApiClient.ParameterToString(xApiVersion)); // header parameter


            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) await Configuration.ApiClient.CallApiAsync(path, 
                Method.GET, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            // Stored in the ApiResponse together with the headers.
            int statusCode = (int) response.StatusCode;
            
            
            if (ExceptionFactory != null)
            {
                // Any exception the factory returns is thrown here, so no deserializing is
                // attempted for that response.
                Exception exception = ExceptionFactory("FilesControllerGetAuthorLicense", response);
                if (exception != null) throw exception;
            }


            // The body is parsed as GetAuthorLicenseResponse; invalid JSON becomes ApiException
            // 500.
            return new ApiResponse<GetAuthorLicenseResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (GetAuthorLicenseResponse) Configuration.ApiClient.Deserialize(response, typeof(GetAuthorLicenseResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of AudioDownloadLocationResponse</returns>
        public async System.Threading.Tasks.Task<AudioDownloadLocationResponse> DownloadLocationAsync (decimal? audioId)
        {
             // A null audioId is allowed and simply sends no audioId query parameter.
             ApiResponse<AudioDownloadLocationResponse> localVarResponse = await DownloadLocationAsyncWithHttpInfo(audioId);
             return localVarResponse.Data;

        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ApiResponse (AudioDownloadLocationResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<AudioDownloadLocationResponse>> DownloadLocationAsyncWithHttpInfo (decimal? audioId)
        {
    
            // The only input is the optional audioId query parameter.
            var path = "/files/audio/download-location";
    
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<KeyValuePair<String, String>>();
            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, FileParameter>();
            Object postBody = null;


            // to determine the Content-Type header
            string[] httpContentTypes = new string[] {
            };
            string httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            string[] httpHeaderAccepts = new string[] {
                "application/json"
            };
            string httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);

            // Example: audioId 12.5 becomes the pair audioId=12.5, formatted with the invariant
            // culture so the separator is always a period whatever the thread culture.
            if (audioId != null) queryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "audioId", audioId)); // query parameter


            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) await Configuration.ApiClient.CallApiAsync(path, 
                Method.GET, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            // Read before the factory check so that successful replies keep it.
            int statusCode = (int) response.StatusCode;
            
            
            if (ExceptionFactory != null)
            {
                // The factory sees the raw response, so a 400-or-above reply never reaches
                // Deserialize.
                Exception exception = ExceptionFactory("DownloadLocation", response);
                if (exception != null) throw exception;
            }


            // The reply is parsed as AudioDownloadLocationResponse; a parse failure becomes
            // ApiException 500.
            return new ApiResponse<AudioDownloadLocationResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (AudioDownloadLocationResponse) Configuration.ApiClient.Deserialize(response, typeof(AudioDownloadLocationResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of TemplateDownloadLocationResponse</returns>
        public async System.Threading.Tasks.Task<TemplateDownloadLocationResponse> DownloadTemplateLocationAsync (decimal? audioId)
        {
             // Awaits the request and returns only the deserialized Data.
             ApiResponse<TemplateDownloadLocationResponse> localVarResponse = await DownloadTemplateLocationAsyncWithHttpInfo(audioId);
             return localVarResponse.Data;

        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ApiResponse (TemplateDownloadLocationResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<TemplateDownloadLocationResponse>> DownloadTemplateLocationAsyncWithHttpInfo (decimal? audioId)
        {
    
            // Built like the audio download-location request, differing only in path,
            // error-message name and response type.
            var path = "/files/template/download-location";
    
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<KeyValuePair<String, String>>();
            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, FileParameter>();
            Object postBody = null;


            // to determine the Content-Type header
            string[] httpContentTypes = new string[] {
            };
            string httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            string[] httpHeaderAccepts = new string[] {
                "application/json"
            };
            string httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);

            // Same audioId conversion as the audio download request: invariant formatting, and
            // omitted when null.
            if (audioId != null) queryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "audioId", audioId)); // query parameter


            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) await Configuration.ApiClient.CallApiAsync(path, 
                Method.GET, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            int statusCode = (int) response.StatusCode;
            
            
            if (ExceptionFactory != null)
            {
                // "DownloadTemplateLocation" is the name shown in the exception message.
                Exception exception = ExceptionFactory("DownloadTemplateLocation", response);
                if (exception != null) throw exception;
            }


            // The reply is parsed as TemplateDownloadLocationResponse, and duplicate header names
            // make ToDictionary throw.
            return new ApiResponse<TemplateDownloadLocationResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (TemplateDownloadLocationResponse) Configuration.ApiClient.Deserialize(response, typeof(TemplateDownloadLocationResponse)));
            
        }


    }
}
