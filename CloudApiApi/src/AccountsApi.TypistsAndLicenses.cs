/*
 * Calls three account endpoints over HTTP and returns their JSON replies as typed models: a
 * bodiless GET of typists, a POST of a license-summary request, and an asynchronous POST of a
 * partner-licenses request. Each call copies the shared default headers, picks Accept and
 * Content-Type, serializes any body to JSON and adds a Bearer token when one is set. It then sends
 * through Configuration.ApiClient, lets ExceptionFactory turn error statuses into exceptions, and
 * wraps the status, headers and deserialized body in an ApiResponse. Configuration.ApiClient
 * exists only once BasePath has been set, so a Configuration assigned without a BasePath leaves
 * every call without a client.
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
    public partial class AccountsApi
    {
        /// <summary>
        /// Returns null for every response, so it never raises; the constructor replaces it with
        /// DefaultExceptionFactory.
        /// </summary>
        private CloudApi.Client.ExceptionFactory _exceptionFactory = (name, response) => null;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccountsApi"/> class.
        /// </summary>
        /// <returns></returns>
        public AccountsApi(String basePath)
        {
            // Setting BasePath builds the ApiClient bound to this Configuration; a null or empty
            // base path makes the ApiClient constructor throw ArgumentException here.
            this.Configuration = new CloudApi.Client.Configuration { BasePath = basePath };

            // With this factory, a status of 400 or above becomes an ApiException carrying the
            // response body, and a status of 0 becomes one carrying the response's ErrorMessage;
            // every other status passes through.
            ExceptionFactory = CloudApi.Client.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Gets the base path of the API client.
        /// </summary>
        /// <value>The base path</value>
        public String GetBasePath()
        {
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
                // Invoking a combined delegate would return only the last target's exception, so
                // two or more targets make every read throw, which aborts each API call at its
                // factory check.
                if (_exceptionFactory != null && _exceptionFactory.GetInvocationList().Length > 1)
                {
                    throw new InvalidOperationException("Multicast delegate for ExceptionFactory is unsupported.");
                }
                return _exceptionFactory;
            }
            // Null is accepted and switches off error conversion, so error responses are then
            // deserialized like successes.
            set { _exceptionFactory = value; }
        }


        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>GetTypistsResponse</returns>
        public GetTypistsResponse GetTypists()
        {
             // Runs the request synchronously; any ApiException from the factory or from
             // deserializing propagates unchanged.
             ApiResponse<GetTypistsResponse> localVarResponse = GetTypistsWithHttpInfo();
             // Status code and headers are dropped; callers that need them use
             // GetTypistsWithHttpInfo.
             return localVarResponse.Data;
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>ApiResponse of GetTypistsResponse</returns>
        public ApiResponse< GetTypistsResponse > GetTypistsWithHttpInfo ()
        {
    
            var path = "/accounts/typists";
    
            // Empty collections rather than null, because PrepareRequest iterates each of them.
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<KeyValuePair<String, String>>();
            // Copying keeps the Accept and Authorization entries added below out of the shared
            // Configuration.DefaultHeader; a null DefaultHeader makes this constructor throw.
            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, FileParameter>();
            // A null body means PrepareRequest attaches no request body.
            Object postBody = null;


            // to determine the Content-Type header
            string[] httpContentTypes = new string[] {
            };
            // With an empty list SelectHeaderContentType falls back to "application/json".
            string httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            string[] httpHeaderAccepts = new string[] {
                "application/json"
            };
            string httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            // Add throws ArgumentException if DefaultHeader already holds an "Accept" key with the
            // same casing.
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);



            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // The indexer overwrites any Authorization entry copied from DefaultHeader; with a
                // null or empty token that copied entry, if present, is sent as is.
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) Configuration.ApiClient.CallApi(path, 
                Method.GET, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            // Read before the factory check so it can be stored in the returned ApiResponse.
            int statusCode = (int) response.StatusCode;
            
            
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetTypists", response);
                // Example: with the default factory, a 404 whose body is "none" throws
                // ApiException(404, "Error calling GetTypists: none", "none") before any
                // deserializing.
                if (exception != null) throw exception;
            }


            // ToDictionary throws ArgumentException if two response headers share a name; a body
            // that is not valid JSON for the type becomes an ApiException with code 500.
            return new ApiResponse<GetTypistsResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (GetTypistsResponse) Configuration.ApiClient.Deserialize(response, typeof(GetTypistsResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>GetLicenseSummaryResponse</returns>
        public GetLicenseSummaryResponse GetLicenseSummary(GetLicenseSummaryRequest body)
        {
             // Blocks until the POST completes and returns only Data.
             ApiResponse<GetLicenseSummaryResponse> localVarResponse = GetLicenseSummaryWithHttpInfo(body);
             return localVarResponse.Data;
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>ApiResponse of GetLicenseSummaryResponse</returns>
        public ApiResponse< GetLicenseSummaryResponse > GetLicenseSummaryWithHttpInfo (GetLicenseSummaryRequest body)
        {
            // verify the required parameter 'body' is set
            if (body == null)
                throw new ApiException(400, "Missing required parameter 'body' when calling AccountsApi->GetLicenseSummary");
    
            // Reached only with a non-null body; a null one has already thrown ApiException 400
            // without sending anything.
            var path = "/accounts/licenses/summary";
    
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
            // The list contains "application/json", so that value is chosen and sent with the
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
                // Taken here, since the body is a non-null model and not a byte array; Newtonsoft
                // writes it as a JSON string, and a serialization failure becomes ApiException
                // 500.
                postBody = Configuration.ApiClient.Serialize(body); // http body (model) parameter
            }
            else
            {
                postBody = body; // byte array
            }


            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // Added after the body is serialized but before sending; the order between them
                // has no effect on the request.
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) Configuration.ApiClient.CallApi(path, 
                Method.POST, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            int statusCode = (int) response.StatusCode;
            
            
            if (ExceptionFactory != null)
            {
                // This name appears in the exception message, e.g. "Error calling
                // GetLicenseSummary: " followed by the response body.
                Exception exception = ExceptionFactory("GetLicenseSummary", response);
                if (exception != null) throw exception;
            }


            // The response JSON is read into GetLicenseSummaryResponse; a parse failure becomes
            // ApiException 500.
            return new ApiResponse<GetLicenseSummaryResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (GetLicenseSummaryResponse) Configuration.ApiClient.Deserialize(response, typeof(GetLicenseSummaryResponse)));
            
        }


        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of GetLicenseSummaryResponse</returns>
        public async System.Threading.Tasks.Task<GetLicenseSummaryResponse> GetLicenseSummaryAsync (GetLicenseSummaryRequest body)
        {
             // Awaits GetLicenseSummaryAsyncWithHttpInfo and keeps only its Data, discarding
             // status and headers.
             ApiResponse<GetLicenseSummaryResponse> localVarResponse = await GetLicenseSummaryAsyncWithHttpInfo(body);
             return localVarResponse.Data;

        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ApiResponse (GetPartnerLicensesResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<GetPartnerLicensesResponse>> GetPartnerLicensesAsyncWithHttpInfo (GetPartnerLicensesRequest body)
        {
            // verify the required parameter 'body' is set
            if (body == null)
                throw new ApiException(400, "Missing required parameter 'body' when calling AccountsApi->GetPartnerLicenses");
    
            // A null body has already thrown ApiException 400 at this point, and no request is
            // sent.
            var path = "/accounts/partner-licenses";
    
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
                // Non-null model, so it is serialized to a JSON string.
                postBody = Configuration.ApiClient.Serialize(body); // http body (model) parameter
            }
            else
            {
                postBody = body; // byte array
            }


            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) await Configuration.ApiClient.CallApiAsync(path, 
                Method.POST, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            // The request was awaited through CallApiAsync, so any exception from here on surfaces
            // through the returned Task.
            int statusCode = (int) response.StatusCode;
            
            
            if (ExceptionFactory != null)
            {
                // Passes the method name used in the message, e.g. "Error calling
                // GetPartnerLicenses: ".
                Exception exception = ExceptionFactory("GetPartnerLicenses", response);
                if (exception != null) throw exception;
            }


            // Same result building as the synchronous calls: the status, comma-joined header
            // values and the body parsed as GetPartnerLicensesResponse.
            return new ApiResponse<GetPartnerLicensesResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (GetPartnerLicensesResponse) Configuration.ApiClient.Deserialize(response, typeof(GetPartnerLicensesResponse)));
            
        }
    }
}
