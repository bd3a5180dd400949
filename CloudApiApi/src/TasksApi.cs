/*
 * Wraps the task endpoints of the cloud API (audio conversion, auto-transcription, fetching the
 * next audio file, and checkout, checkin, suspend and cancel of a task) as async HTTP calls. Each
 * public method comes in a pair: the plain method awaits its WithHttpInfo twin and returns only
 * the deserialized body, while the twin builds the path, headers, query and body, sends them
 * through Configuration.ApiClient, and wraps status, headers and data in an ApiResponse. All calls
 * share the instance's Configuration, so its BasePath, DefaultHeader and AccessToken apply to
 * every request, and the ExceptionFactory hook decides whether a response becomes a thrown
 * exception.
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
    public class TasksApi : IApiAccessor
    {
        /// <summary>
        /// Starts as a factory that returns null for every response, so nothing is thrown; the
        /// constructor then replaces it with the configuration's default factory.
        /// </summary>
        private CloudApi.Client.ExceptionFactory _exceptionFactory = (name, response) => null;

        /// <summary>
        /// Initializes a new instance of the <see cref="TasksApi"/> class.
        /// </summary>
        /// <returns></returns>
        public TasksApi(String basePath)
        {
            // Each instance gets its own new Configuration holding only the given base path, so an
            // access token or default headers must be set on Configuration after construction for
            // calls to carry them.
            this.Configuration = new CloudApi.Client.Configuration { BasePath = basePath };

            // Goes through the property setter, so the delegate stored here is what the multicast
            // check in the getter inspects on every request.
            ExceptionFactory = CloudApi.Client.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Gets the base path of the API client.
        /// </summary>
        /// <value>The base path</value>
        public String GetBasePath()
        {
            // Reads from the current Configuration, so replacing the Configuration property
            // changes the value returned here.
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
            // Read once per request, after the response arrives and before deserialization.
            get
            {
                // A delegate built by combining several handlers has an invocation list longer
                // than one; only a single handler can return the one exception a call may throw,
                // so such a value is refused when read rather than when set.
                if (_exceptionFactory != null && _exceptionFactory.GetInvocationList().Length > 1)
                {
                    // This is thrown on every request made while a combined delegate is stored,
                    // because each WithHttpInfo method reads the property.
                    throw new InvalidOperationException("Multicast delegate for ExceptionFactory is unsupported.");
                }
                // May be null if a caller set it so; the request methods then skip the error check
                // and always try to deserialize.
                return _exceptionFactory;
            }
            // No check happens on set, so an invalid delegate is only reported the next time a
            // request reads it.
            set { _exceptionFactory = value; }
        }


        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ConvertAudioFileResponse</returns>
        public async System.Threading.Tasks.Task<ConvertAudioFileResponse> ConvertAudioFileAsync (ConvertAudioFileRequest body, string xApiVersion)
        {
             // Awaits the full call, so any exception from the required-body check, the factory or
             // the transport reaches the caller unchanged.
             ApiResponse<ConvertAudioFileResponse> localVarResponse = await ConvertAudioFileAsyncWithHttpInfo(body, xApiVersion);
             // Status code and headers are dropped here; callers that need them must use the
             // WithHttpInfo variant.
             return localVarResponse.Data;

        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ApiResponse (ConvertAudioFileResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<ConvertAudioFileResponse>> ConvertAudioFileAsyncWithHttpInfo (ConvertAudioFileRequest body, string xApiVersion)
        {
            // verify the required parameter 'body' is set
            if (body == null)
                throw new ApiException(400, "Missing required parameter 'body' when calling TasksApi->ConvertAudioFile");
    
            // Relative path; the base URL comes from Configuration.BasePath through the ApiClient.
            var path = "/tasks/convert-audio-file";
    
            // Empty collections are passed for unused kinds of parameters so the shared
            // CallApiAsync signature is always filled.
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<KeyValuePair<String, String>>();
            // Copies the default headers into a new dictionary, so the Accept, version and
            // Authorization entries added below stay with this request and do not leak into
            // Configuration.DefaultHeader.
            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, FileParameter>();
            Object postBody = null;


            // to determine the Content-Type header
            string[] httpContentTypes = new string[] {
                "application/json"
            };
            // The ApiClient picks the Content-Type from the list; here it offers only JSON,
            // matching the serialized model body.
            string httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            string[] httpHeaderAccepts = new string[] {
                "application/json"
            };
            // The chosen Accept value is added only when the ApiClient returns one.
            string httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            // Add throws ArgumentException if DefaultHeader already holds an Accept key, since
            // duplicates are not allowed in a Dictionary.
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);

            // The body has already been checked for null above, and a model object is never a byte
            // array, so this branch is the one a request model takes.
            if (body != null && body.GetType() != typeof(byte[]))
            {
                // The model is turned into its JSON text here; properties with
                // EmitDefaultValue=false and a null value are left out of the output.
                postBody = Configuration.ApiClient.Serialize(body); // http body (model) parameter
            }
            else
            {
                // Raw bytes would be sent as-is without serialization.
                postBody = body; // byte array
            }
            // The version header is optional: null sends no header, while an empty string still
            // adds it. Like Accept, Add throws if the default headers already contain this key.
            if (xApiVersion != null) headerParams.Add("x-api-version", Configuration.ApiClient.ParameterToString(xApiVersion)); // header parameter


            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // Uses the indexer, not Add, so a token overwrites any Authorization entry from
                // the default headers; with a null or empty token, no Authorization is added and
                // any default one is kept.
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) await Configuration.ApiClient.CallApiAsync(path, 
                Method.POST, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            // The enum value of the HTTP status, such as 200 or 404, is kept as a plain int for
            // ApiResponse.
            int statusCode = (int) response.StatusCode;
            
            
            // The factory sees the raw response first; if it returns an exception, that exception
            // is thrown and the body is never deserialized.
            if (ExceptionFactory != null)
            {
                // The operation name passed here lets the factory label the error with the
                // endpoint that failed.
                Exception exception = ExceptionFactory("ConvertAudioFile", response);
                // A null result means the factory accepted the response, and processing continues
                // to deserialization.
                if (exception != null) throw exception;
            }


            // Header names become dictionary keys, so a response with a repeated header name would
            // make ToDictionary throw ArgumentException.
            return new ApiResponse<ConvertAudioFileResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (ConvertAudioFileResponse) Configuration.ApiClient.Deserialize(response, typeof(ConvertAudioFileResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of RequestAutoTranscriptionResponse</returns>
        public async System.Threading.Tasks.Task<RequestAutoTranscriptionResponse> AutoTranscribeRequestAsync (RequestAutoTranscriptionRequest body, string xApiVersion)
        {
             // Returns only Data, which can be null if the response body was empty or failed to
             // deserialize, depending on the ApiClient.
             ApiResponse<RequestAutoTranscriptionResponse> localVarResponse = await AutoTranscribeRequestAsyncWithHttpInfo(body, xApiVersion);
             // Same pattern as ConvertAudioFileAsync: the status code and headers are not passed
             // back.
             return localVarResponse.Data;

        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ApiResponse (RequestAutoTranscriptionResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<RequestAutoTranscriptionResponse>> AutoTranscribeRequestAsyncWithHttpInfo (RequestAutoTranscriptionRequest body, string xApiVersion)
        {
            // verify the required parameter 'body' is set
            if (body == null)
                throw new ApiException(400, "Missing required parameter 'body' when calling TasksApi->AutoTranscribeRequest");
    
            // Posts a RequestAutoTranscriptionRequest; its taskId, voiceFileName, audioFormat,
            // language and isDictation fields become the JSON body.
            var path = "/tasks/auto-transcription";
    
            // The request is built from the same set of containers as the other POST calls in this
            // class.
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<KeyValuePair<String, String>>();
            // The per-request copy of DefaultHeader again keeps the additions below out of the
            // shared configuration.
            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, FileParameter>();
            Object postBody = null;


            // to determine the Content-Type header
            string[] httpContentTypes = new string[] {
                "application/json"
            };
            // JSON is the only content type offered, as the body is a serialized model.
            string httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            string[] httpHeaderAccepts = new string[] {
                "application/json"
            };
            // The response is requested as JSON, to be deserialized into
            // RequestAutoTranscriptionResponse.
            string httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            // A duplicate Accept key from DefaultHeader would make this Add throw before the
            // request is sent.
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);

            // The required-body check above has already rejected null, so a model reaches the
            // serialize branch.
            if (body != null && body.GetType() != typeof(byte[]))
            {
                // Null properties of the request, for example a missing language, are not written
                // to the JSON because of EmitDefaultValue=false.
                postBody = Configuration.ApiClient.Serialize(body); // http body (model) parameter
            }
            else
            {
                // Kept for raw byte bodies, which a model request does not produce.
                postBody = body; // byte array
            }
            // Sent only when xApiVersion is non-null; ParameterToString converts the value before
            // it goes into the header.
            if (xApiVersion != null) headerParams.Add("x-api-version", Configuration.ApiClient.ParameterToString(xApiVersion)); // header parameter


            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // A non-empty token replaces any Authorization default with "Bearer " followed by
                // the token.
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) await Configuration.ApiClient.CallApiAsync(path, 
                Method.POST, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            // Captured before the factory runs so it can go into the ApiResponse.
            int statusCode = (int) response.StatusCode;
            
            
            // When no exception is produced, the status code alone never stops the call, and
            // deserialization is attempted.
            if (ExceptionFactory != null)
            {
                // Reports the failing operation as AutoTranscribeRequest.
                Exception exception = ExceptionFactory("AutoTranscribeRequest", response);
                // Throwing here skips deserialization of the error body.
                if (exception != null) throw exception;
            }


            // RequestAutoTranscriptionResponse declares no members, so Data carries no fields;
            // status and headers are the useful parts.
            return new ApiResponse<RequestAutoTranscriptionResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (RequestAutoTranscriptionResponse) Configuration.ApiClient.Deserialize(response, typeof(RequestAutoTranscriptionResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of AudioNextResponse</returns>
        public async System.Threading.Tasks.Task<AudioNextResponse> GetNextAudioFileAsync (decimal? endedFileId)
        {
             // endedFileId may be null; the call still goes out, only without the query parameter.
             ApiResponse<AudioNextResponse> localVarResponse = await GetNextAudioFileAsyncWithHttpInfo(endedFileId);
             // Returns just the AudioNextResponse body.
             return localVarResponse.Data;

        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ApiResponse (AudioNextResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<AudioNextResponse>> GetNextAudioFileAsyncWithHttpInfo (decimal? endedFileId)
        {
    
            // Unlike the id endpoints, this path has no placeholder; the optional id travels in
            // the query string.
            var path = "/tasks/next";
    
            // No path parameter is added in this method, so this dictionary stays empty.
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<KeyValuePair<String, String>>();
            // Copied from DefaultHeader for this request only.
            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, FileParameter>();
            // Stays null: this is a GET with no body.
            Object postBody = null;


            // to determine the Content-Type header
            string[] httpContentTypes = new string[] {
            };
            // An empty list is offered because there is no body; what the ApiClient returns for an
            // empty list decides the Content-Type passed on.
            string httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            string[] httpHeaderAccepts = new string[] {
                "application/json"
            };
            // Only JSON is accepted for the AudioNextResponse result.
            string httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            // Add throws ArgumentException if DefaultHeader already contains Accept.
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);

            // ParameterToKeyValuePairs turns the value into query pairs; with endedFileId 17 one
            // pair named endedFileId with the string form of 17 is expected, and with null none is
            // added.
            if (endedFileId != null) queryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "endedFileId", endedFileId)); // query parameter


            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // Bearer token from the configuration, only when it is non-empty.
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) await Configuration.ApiClient.CallApiAsync(path, 
                Method.GET, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            // Status code is read from the response before the error hook runs.
            int statusCode = (int) response.StatusCode;
            
            
            // Skipped entirely if ExceptionFactory was set to null.
            if (ExceptionFactory != null)
            {
                // Reports the failing operation as GetNextAudioFile.
                Exception exception = ExceptionFactory("GetNextAudioFile", response);
                // Any exception returned by the factory ends the call here.
                if (exception != null) throw exception;
            }


            // Builds the result with the status, the header dictionary and the deserialized
            // AudioNextResponse.
            return new ApiResponse<AudioNextResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (AudioNextResponse) Configuration.ApiClient.Deserialize(response, typeof(AudioNextResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ChangeStatusResponse</returns>
        public async System.Threading.Tasks.Task<ChangeStatusResponse> CheckoutAsync (decimal? id)
        {
             // The id is required: null fails in the WithHttpInfo method with an ApiException of
             // code 400 before any request is sent.
             ApiResponse<ChangeStatusResponse> localVarResponse = await CheckoutAsyncWithHttpInfo(id);
             // Returns just the ChangeStatusResponse, also used by checkin, suspend and cancel.
             return localVarResponse.Data;

        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ApiResponse (ChangeStatusResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<ChangeStatusResponse>> CheckoutAsyncWithHttpInfo (decimal? id)
        {
            // verify the required parameter 'id' is set
            if (id == null)
                throw new ApiException(400, "Missing required parameter 'id' when calling TasksApi->Checkout");
    
            // The {id} placeholder is matched by the "id" key added to pathParams below.
            var path = "/tasks/{id}/checkout";
    
            // Filled with the id below, unlike the other parameter collections.
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<KeyValuePair<String, String>>();
            // Per-request copy of the default headers.
            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, FileParameter>();
            // Stays null: the endpoint takes a POST without a body.
            Object postBody = null;


            // to determine the Content-Type header
            string[] httpContentTypes = new string[] {
            };
            // No content types are offered, since nothing is sent in the body.
            string httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            string[] httpHeaderAccepts = new string[] {
                "application/json"
            };
            // JSON is the only accepted response type.
            string httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            // A duplicate Accept default would make this Add throw.
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);

            // The null test always passes after the required-id check; the value is stored as a
            // string, e.g. an id of 42 becomes the text from ParameterToString(42) under key "id".
            if (id != null) pathParams.Add("id", Configuration.ApiClient.ParameterToString(id)); // path parameter


            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // A non-empty token overwrites any default Authorization header.
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) await Configuration.ApiClient.CallApiAsync(path, 
                Method.POST, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            // Status code captured for the ApiResponse.
            int statusCode = (int) response.StatusCode;
            
            
            // The factory is consulted before deserialization.
            if (ExceptionFactory != null)
            {
                // Reports the failing operation as Checkout.
                Exception exception = ExceptionFactory("Checkout", response);
                // A non-null exception is thrown; null lets the call finish.
                if (exception != null) throw exception;
            }


            // Returns status, headers and the deserialized ChangeStatusResponse.
            return new ApiResponse<ChangeStatusResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (ChangeStatusResponse) Configuration.ApiClient.Deserialize(response, typeof(ChangeStatusResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ChangeStatusResponse</returns>
        public async System.Threading.Tasks.Task<ChangeStatusResponse> CheckinAsync (decimal? id)
        {
             // Same shape as CheckoutAsync; only the endpoint differs.
             ApiResponse<ChangeStatusResponse> localVarResponse = await CheckinAsyncWithHttpInfo(id);
             // Returns just the ChangeStatusResponse.
             return localVarResponse.Data;

        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ApiResponse (ChangeStatusResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<ChangeStatusResponse>> CheckinAsyncWithHttpInfo (decimal? id)
        {
            // verify the required parameter 'id' is set
            if (id == null)
                throw new ApiException(400, "Missing required parameter 'id' when calling TasksApi->Checkin");
    
            // Path placeholder filled from the "id" entry in pathParams.
            var path = "/tasks/{id}/checkin";
    
            // Receives the id as a string below.
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<KeyValuePair<String, String>>();
            // Per-request copy, so shared defaults are not modified.
            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, FileParameter>();
            // Stays null: POST with no body.
            Object postBody = null;


            // to determine the Content-Type header
            string[] httpContentTypes = new string[] {
            };
            // An empty list is offered because no body is sent.
            string httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            string[] httpHeaderAccepts = new string[] {
                "application/json"
            };
            // JSON is the only accepted response type.
            string httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            // Throws if DefaultHeader already has an Accept key.
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);

            // Converts the already-checked id to text for the path.
            if (id != null) pathParams.Add("id", Configuration.ApiClient.ParameterToString(id)); // path parameter


            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // Bearer token added only when present.
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) await Configuration.ApiClient.CallApiAsync(path, 
                Method.POST, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            // Status code kept for the result.
            int statusCode = (int) response.StatusCode;
            
            
            // The error hook runs before any deserialization.
            if (ExceptionFactory != null)
            {
                // Reports the failing operation as Checkin.
                Exception exception = ExceptionFactory("Checkin", response);
                // A returned exception aborts the call.
                if (exception != null) throw exception;
            }


            // Returns status, headers and the deserialized ChangeStatusResponse.
            return new ApiResponse<ChangeStatusResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (ChangeStatusResponse) Configuration.ApiClient.Deserialize(response, typeof(ChangeStatusResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ChangeStatusResponse</returns>
        public async System.Threading.Tasks.Task<ChangeStatusResponse> SuspendAsync (decimal? id)
        {
             // Same pattern as checkout and checkin, against the suspend endpoint.
             ApiResponse<ChangeStatusResponse> localVarResponse = await SuspendAsyncWithHttpInfo(id);
             // Returns only the body.
             return localVarResponse.Data;

        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ApiResponse (ChangeStatusResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<ChangeStatusResponse>> SuspendAsyncWithHttpInfo (decimal? id)
        {
            // verify the required parameter 'id' is set
            if (id == null)
                throw new ApiException(400, "Missing required parameter 'id' when calling TasksApi->Suspend");
    
            // The {id} placeholder is matched by the pathParams entry below.
            var path = "/tasks/{id}/suspend";
    
            // Holds the id for the path.
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<KeyValuePair<String, String>>();
            // Copied from DefaultHeader for this call only.
            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, FileParameter>();
            // Stays null: no body is sent.
            Object postBody = null;


            // to determine the Content-Type header
            string[] httpContentTypes = new string[] {
            };
            // An empty list of content types, as there is no body.
            string httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            string[] httpHeaderAccepts = new string[] {
                "application/json"
            };
            // JSON is the accepted response format.
            string httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            // A duplicate Accept key would make this Add throw.
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);

            // Stores the id under "id" as a string.
            if (id != null) pathParams.Add("id", Configuration.ApiClient.ParameterToString(id)); // path parameter


            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // Overwrites any default Authorization when a token is set.
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) await Configuration.ApiClient.CallApiAsync(path, 
                Method.POST, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            // Status code saved for the ApiResponse.
            int statusCode = (int) response.StatusCode;
            
            
            // Checked before deserialization.
            if (ExceptionFactory != null)
            {
                // Reports the failing operation as Suspend.
                Exception exception = ExceptionFactory("Suspend", response);
                // Throwing here skips building the result.
                if (exception != null) throw exception;
            }


            // Returns status, headers and the ChangeStatusResponse.
            return new ApiResponse<ChangeStatusResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (ChangeStatusResponse) Configuration.ApiClient.Deserialize(response, typeof(ChangeStatusResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ChangeStatusResponse</returns>
        public async System.Threading.Tasks.Task<ChangeStatusResponse> CancelAsync (decimal? id)
        {
             // Last of the four status-change calls; a null id fails with code 400 before sending.
             ApiResponse<ChangeStatusResponse> localVarResponse = await CancelAsyncWithHttpInfo(id);
             // Returns only the body.
             return localVarResponse.Data;

        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ApiResponse (ChangeStatusResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<ChangeStatusResponse>> CancelAsyncWithHttpInfo (decimal? id)
        {
            // verify the required parameter 'id' is set
            if (id == null)
                throw new ApiException(400, "Missing required parameter 'id' when calling TasksApi->Cancel");
    
            // The {id} placeholder is matched by the pathParams entry below.
            var path = "/tasks/{id}/cancel";
    
            // Receives the id below.
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<KeyValuePair<String, String>>();
            // A fresh copy of the default headers for this request.
            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, FileParameter>();
            // Stays null: POST without a body.
            Object postBody = null;


            // to determine the Content-Type header
            string[] httpContentTypes = new string[] {
            };
            // No content types are offered, since there is no body.
            string httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            string[] httpHeaderAccepts = new string[] {
                "application/json"
            };
            // JSON is expected back.
            string httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            // A duplicate Accept key would make this Add throw.
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);

            // The id goes into the path as a string.
            if (id != null) pathParams.Add("id", Configuration.ApiClient.ParameterToString(id)); // path parameter


            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // A non-empty token replaces any Authorization default.
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) await Configuration.ApiClient.CallApiAsync(path, 
                Method.POST, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            // Status code kept for the result.
            int statusCode = (int) response.StatusCode;
            
            
            // The factory is consulted before deserialization.
            if (ExceptionFactory != null)
            {
                // Reports the failing operation as Cancel.
                Exception exception = ExceptionFactory("Cancel", response);
                // A returned exception ends the call.
                if (exception != null) throw exception;
            }


            // Returns status, headers and the deserialized ChangeStatusResponse.
            return new ApiResponse<ChangeStatusResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (ChangeStatusResponse) Configuration.ApiClient.Deserialize(response, typeof(ChangeStatusResponse)));
            
        }


    }
}
