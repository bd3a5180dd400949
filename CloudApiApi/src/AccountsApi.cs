/*
 * Wraps the account endpoints of a REST service under /accounts, in the same pattern for each
 * operation. Each plain method delegates to a WithHttpInfo method and returns only its Data, in a
 * sync and an async form. Each WithHttpInfo method rejects a missing required argument with
 * ApiException 400 and builds fresh parameter collections. It then picks Content-Type and Accept
 * through Configuration.ApiClient, adds a bearer token, sends the request with CallApi or
 * CallApiAsync, and lets ExceptionFactory turn the response into an exception. Otherwise it wraps
 * the status code, headers and deserialized model in an ApiResponse. Every call reads the
 * instance's Configuration (DefaultHeader, AccessToken, ApiClient) and ExceptionFactory, and none
 * of them writes to that state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RestSharp;
using CloudApi.Client;
using CloudApi.Model;

namespace CloudApi.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public partial class AccountsApi : IAccountsApi, IApiAccessor
    {
        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>GetLicenseSummaryResponse</returns>
        public async System.Threading.Tasks.Task<ApiResponse<GetLicenseSummaryResponse>> GetLicenseSummaryAsyncWithHttpInfo (GetLicenseSummaryRequest body)
        {
            // verify the required parameter 'body' is set
            if (body == null)
                throw new ApiException(400, "Missing required parameter 'body' when calling AccountsApi->GetLicenseSummary");
    
            // The route has no placeholders, so pathParams stays empty, and the request model
            // travels as a JSON body of a POST.
            var path = "/accounts/licenses/summary";
    
            // All six collections are locals built anew on every call, so calls on the same
            // instance never share request state. CallApiAsync takes every collection even when
            // this endpoint leaves form and file parameters empty.
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<KeyValuePair<String, String>>();
            // The copy constructor copies DefaultHeader, so the Accept and Authorization entries
            // added below never change the shared defaults. The later Add of "Accept" throws
            // ArgumentException if DefaultHeader already holds that key.
            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, FileParameter>();
            // Stays null until the body branch below assigns it. Whatever it holds is what
            // CallApiAsync sends.
            Object postBody = null;


            // to determine the Content-Type header
            string[] httpContentTypes = new string[] {
                "application/json"
            };
            // The chosen value goes to CallApiAsync as its last argument, not into headerParams.
            string httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            string[] httpHeaderAccepts = new string[] {
                "application/json"
            };
            // A null choice adds no Accept header, so the entry is only present when
            // SelectHeaderAccept returns something.
            string httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);

            // Body has already been checked for null above, and a GetLicenseSummaryRequest is not
            // a byte array, so a request model takes the serialization branch.
            if (body != null && body.GetType() != typeof(byte[]))
            {
                // The serialized form is kept as an object and passed to CallApiAsync as the
                // request body.
                postBody = Configuration.ApiClient.Serialize(body); // http body (model) parameter
            }
            else
            {
                postBody = body; // byte array
            }


            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // The indexer is used instead of Add, so the token replaces any Authorization
                // value from DefaultHeader instead of throwing. A token "abc" yields "Bearer abc".
                // A null or empty token sends no Authorization header at all.
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) await Configuration.ApiClient.CallApiAsync(path, 
                Method.POST, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            // Casts the HttpStatusCode enum to its number, for example NotFound becomes 404. It is
            // only used when building the result.
            int statusCode = (int) response.StatusCode;
            
            
            // This is the only check on the response in this method. With no factory set, error
            // statuses are not thrown and come back inside the ApiResponse with whatever
            // Deserialize produces.
            if (ExceptionFactory != null)
            {
                // The operation name lets the factory label its error. A non-null result is
                // thrown, and null means the response is accepted.
                Exception exception = ExceptionFactory("GetLicenseSummary", response);
                if (exception != null) throw exception;
            }


            // ToDictionary throws ArgumentException if two response headers share a name. Each
            // header's value goes through string.Join with a comma separator.
            return new ApiResponse<GetLicenseSummaryResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (GetLicenseSummaryResponse) Configuration.ApiClient.Deserialize(response, typeof(GetLicenseSummaryResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>GetMyAccountResponse</returns>
        public GetMyAccountResponse GetMyAccount()
        {
             // Drops the status code and headers and returns only the deserialized
             // GetMyAccountResponse. Errors surface only as exceptions from the call below.
             ApiResponse<GetMyAccountResponse> localVarResponse = GetMyAccountWithHttpInfo();
             return localVarResponse.Data;
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>ApiResponse of GetMyAccountResponse</returns>
        public ApiResponse< GetMyAccountResponse > GetMyAccountWithHttpInfo ()
        {
    
            // A GET on a fixed route: no placeholders, no query string and no body.
            var path = "/accounts/me";
    
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<KeyValuePair<String, String>>();
            // Copied from DefaultHeader for the same reason as in the other methods, so
            // per-request headers never leak into the shared defaults.
            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, FileParameter>();
            // Never assigned again in this method, so the GET carries no body.
            Object postBody = null;


            // to determine the Content-Type header
            string[] httpContentTypes = new string[] {
            };
            // The list of content types is empty because a GET without a body has nothing to
            // describe. The result is whatever SelectHeaderContentType returns for an empty array.
            string httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            string[] httpHeaderAccepts = new string[] {
                "application/json"
            };
            string httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);


            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // Overwrites rather than adds, so a configured token always wins over a default
                // Authorization header.
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) Configuration.ApiClient.CallApi(path, 
                Method.GET, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            // Kept as a plain int for the ApiResponse, for example 200 for OK.
            int statusCode = (int) response.StatusCode;
            
            
            // Without an ExceptionFactory, a 401 or 500 response is still wrapped and returned
            // like a success.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetMyAccount", response);
                if (exception != null) throw exception;
            }


            // Deserialize is asked for GetMyAccountResponse and the result is cast to it, so the
            // model type here must match the one the wrapper methods expect.
            return new ApiResponse<GetMyAccountResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (GetMyAccountResponse) Configuration.ApiClient.Deserialize(response, typeof(GetMyAccountResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of GetMyAccountResponse</returns>
        public async System.Threading.Tasks.Task<GetMyAccountResponse> GetMyAccountAsync ()
        {
             // Awaits the async HTTP-info variant and keeps only Data, so the caller loses the
             // status code and headers.
             ApiResponse<GetMyAccountResponse> localVarResponse = await GetMyAccountAsyncWithHttpInfo();
             return localVarResponse.Data;

        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ApiResponse (GetMyAccountResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<GetMyAccountResponse>> GetMyAccountAsyncWithHttpInfo ()
        {
    
            // Same route and verb as the sync version. Only the transport call differs.
            var path = "/accounts/me";
    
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


            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // The token is read at call time, so changing Configuration.AccessToken affects
                // the next request made through this instance.
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) await Configuration.ApiClient.CallApiAsync(path, 
                Method.GET, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            // Read after the await completes, once the response is available.
            int statusCode = (int) response.StatusCode;
            
            
            if (ExceptionFactory != null)
            {
                // Uses the same operation name as the sync version, so the factory cannot tell
                // which of the two made the call.
                Exception exception = ExceptionFactory("GetMyAccount", response);
                if (exception != null) throw exception;
            }


            return new ApiResponse<GetMyAccountResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (GetMyAccountResponse) Configuration.ApiClient.Deserialize(response, typeof(GetMyAccountResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>GetOptionItemsResponse</returns>
        public GetOptionItemsResponse GetOptionItems (decimal? id)
        {
             // Passes the nullable id through unchanged. The null check happens in the HTTP-info
             // method, which throws ApiException 400.
             ApiResponse<GetOptionItemsResponse> localVarResponse = GetOptionItemsWithHttpInfo(id);
             return localVarResponse.Data;
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>ApiResponse of GetOptionItemsResponse</returns>
        public ApiResponse< GetOptionItemsResponse > GetOptionItemsWithHttpInfo (decimal? id)
        {
            // verify the required parameter 'id' is set
            if (id == null)
                throw new ApiException(400, "Missing required parameter 'id' when calling AccountsApi->GetOptionItems");
    
            // The {id} segment is a template placeholder, filled from the pathParams entry with
            // the key "id" below.
            var path = "/accounts/worktypes/{id}/option-items";
    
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

            // The key must match the placeholder name in path exactly. ParameterToString turns the
            // decimal into the text used in the URL.
            if (id != null) pathParams.Add("id", Configuration.ApiClient.ParameterToString(id)); // path parameter


            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) Configuration.ApiClient.CallApi(path, 
                Method.GET, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            // The status code of the GET against the filled-in option-items route.
            int statusCode = (int) response.StatusCode;
            
            
            if (ExceptionFactory != null)
            {
                // A non-null exception from the factory stops the method before deserialization is
                // attempted.
                Exception exception = ExceptionFactory("GetOptionItems", response);
                if (exception != null) throw exception;
            }


            // Produces the option items model from the response body, together with the status
            // code and the flattened headers.
            return new ApiResponse<GetOptionItemsResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (GetOptionItemsResponse) Configuration.ApiClient.Deserialize(response, typeof(GetOptionItemsResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of GetOptionItemsResponse</returns>
        public async System.Threading.Tasks.Task<GetOptionItemsResponse> GetOptionItemsAsync (decimal? id)
        {
             // An async wrapper that awaits the call and returns only the deserialized option
             // items.
             ApiResponse<GetOptionItemsResponse> localVarResponse = await GetOptionItemsAsyncWithHttpInfo(id);
             return localVarResponse.Data;

        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ApiResponse (GetOptionItemsResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<GetOptionItemsResponse>> GetOptionItemsAsyncWithHttpInfo (decimal? id)
        {
            // verify the required parameter 'id' is set
            if (id == null)
                throw new ApiException(400, "Missing required parameter 'id' when calling AccountsApi->GetOptionItems");
    
            // The same template route as the sync version. The id arrives through pathParams, not
            // through string concatenation here.
            var path = "/accounts/worktypes/{id}/option-items";
    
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

            // The same "id" key as in the sync version. Renaming the placeholder in path without
            // renaming it here would leave {id} unfilled.
            if (id != null) pathParams.Add("id", Configuration.ApiClient.ParameterToString(id)); // path parameter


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
                Exception exception = ExceptionFactory("GetOptionItems", response);
                // Thrown from inside the async method, so the exception reaches callers when they
                // await the returned task.
                if (exception != null) throw exception;
            }


            return new ApiResponse<GetOptionItemsResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (GetOptionItemsResponse) Configuration.ApiClient.Deserialize(response, typeof(GetOptionItemsResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>GetOrderHistoriesResponse</returns>
        public GetOrderHistoriesResponse GetOrderHistories(GetOrderHistoriesRequest body)
        {
             // Returns only Data. A missing body makes the HTTP-info method throw ApiException 400
             // before any request is sent.
             ApiResponse<GetOrderHistoriesResponse> localVarResponse = GetOrderHistoriesWithHttpInfo(body);
             return localVarResponse.Data;
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>ApiResponse of GetOrderHistoriesResponse</returns>
        public ApiResponse<GetOrderHistoriesResponse> GetOrderHistoriesWithHttpInfo (GetOrderHistoriesRequest body)
        {
            // verify the required parameter 'body' is set
            if (body == null)
                throw new ApiException(400, "Missing required parameter 'body' when calling AccountsApi->GetOrderHistories");
    
            // A POST whose JSON body carries the query model for the order history lookup. The
            // route itself has no parameters.
            var path = "/accounts/order-histories";
    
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
            // With "application/json" as the only candidate, the request is declared as JSON to
            // match the serialized body.
            string httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            string[] httpHeaderAccepts = new string[] {
                "application/json"
            };
            string httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);

            // Body is known to be non-null here, so a GetOrderHistoriesRequest is always
            // serialized by ApiClient.
            if (body != null && body.GetType() != typeof(byte[]))
            {
                postBody = Configuration.ApiClient.Serialize(body); // http body (model) parameter
            }
            else
            {
                postBody = body; // byte array
            }


            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // Authorization is set after serialization, but the order does not matter: both
                // only fill locals until CallApi runs.
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) Configuration.ApiClient.CallApi(path, 
                Method.POST, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            // Taken from the blocking CallApi result and passed into the returned ApiResponse.
            int statusCode = (int) response.StatusCode;
            
            
            if (ExceptionFactory != null)
            {
                // Identifies the operation to the factory as "GetOrderHistories".
                Exception exception = ExceptionFactory("GetOrderHistories", response);
                if (exception != null) throw exception;
            }


            // The headers are flattened into a name-to-string dictionary before they are wrapped
            // with the model.
            return new ApiResponse<GetOrderHistoriesResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (GetOrderHistoriesResponse) Configuration.ApiClient.Deserialize(response, typeof(GetOrderHistoriesResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of GetOrderHistoriesResponse</returns>
        public async System.Threading.Tasks.Task<GetOrderHistoriesResponse> GetOrderHistoriesAsync (GetOrderHistoriesRequest body)
        {
             // Awaits the async HTTP-info variant. ApiException 400 for a null body surfaces when
             // this task is awaited.
             ApiResponse<GetOrderHistoriesResponse> localVarResponse = await GetOrderHistoriesAsyncWithHttpInfo(body);
             return localVarResponse.Data;

        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ApiResponse (GetOrderHistoriesResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<GetOrderHistoriesResponse>> GetOrderHistoriesAsyncWithHttpInfo (GetOrderHistoriesRequest body)
        {
            // verify the required parameter 'body' is set
            if (body == null)
                throw new ApiException(400, "Missing required parameter 'body' when calling AccountsApi->GetOrderHistories");
    
            // The same route and verb as the sync order history call. Only CallApiAsync and the
            // await differ.
            var path = "/accounts/order-histories";
    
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

            // Serialization happens before the request is sent, so a failure to serialize throws
            // before any network traffic.
            if (body != null && body.GetType() != typeof(byte[]))
            {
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

            // Computed after the awaited response arrives.
            int statusCode = (int) response.StatusCode;
            
            
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetOrderHistories", response);
                if (exception != null) throw exception;
            }


            // Wraps the async result in the same shape as the sync version, so callers can use
            // either.
            return new ApiResponse<GetOrderHistoriesResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (GetOrderHistoriesResponse) Configuration.ApiClient.Deserialize(response, typeof(GetOrderHistoriesResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>GetPartnerHierarchyResponse</returns>
        public GetPartnerHierarchyResponse GetPartnerHierarchy (decimal? accountId)
        {
             // Returns only the hierarchy model. A null accountId is rejected in the HTTP-info
             // method before any request is sent.
             ApiResponse<GetPartnerHierarchyResponse> localVarResponse = GetPartnerHierarchyWithHttpInfo(accountId);
             return localVarResponse.Data;
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>ApiResponse of GetPartnerHierarchyResponse</returns>
        public ApiResponse< GetPartnerHierarchyResponse > GetPartnerHierarchyWithHttpInfo (decimal? accountId)
        {
            // verify the required parameter 'accountId' is set
            if (accountId == null)
                throw new ApiException(400, "Missing required parameter 'accountId' when calling AccountsApi->GetPartnerHierarchy");
    
            // The account id does not appear in this route. It is sent as a query parameter
            // instead.
            var path = "/accounts/partners/hierarchy";
    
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

            // Unlike the option-items id, accountId goes through ParameterToKeyValuePairs with an
            // empty first argument, and the returned pairs are appended to the query string list.
            if (accountId != null) queryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "accountId", accountId)); // query parameter


            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // The bearer token is applied only when AccessToken has text, as in every other
                // method here.
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) Configuration.ApiClient.CallApi(path, 
                Method.GET, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            // The status code of the GET that carries accountId in its query string.
            int statusCode = (int) response.StatusCode;
            
            
            if (ExceptionFactory != null)
            {
                // The factory is keyed by "GetPartnerHierarchy" for both the sync and async paths.
                Exception exception = ExceptionFactory("GetPartnerHierarchy", response);
                if (exception != null) throw exception;
            }


            // Deserializes the hierarchy model, which sits beside the status code and the
            // flattened headers.
            return new ApiResponse<GetPartnerHierarchyResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (GetPartnerHierarchyResponse) Configuration.ApiClient.Deserialize(response, typeof(GetPartnerHierarchyResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of GetPartnerHierarchyResponse</returns>
        public async System.Threading.Tasks.Task<GetPartnerHierarchyResponse> GetPartnerHierarchyAsync (decimal? accountId)
        {
             // Awaits the async HTTP-info variant and keeps only its Data.
             ApiResponse<GetPartnerHierarchyResponse> localVarResponse = await GetPartnerHierarchyAsyncWithHttpInfo(accountId);
             return localVarResponse.Data;

        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ApiResponse (GetPartnerHierarchyResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<GetPartnerHierarchyResponse>> GetPartnerHierarchyAsyncWithHttpInfo (decimal? accountId)
        {
            // verify the required parameter 'accountId' is set
            if (accountId == null)
                throw new ApiException(400, "Missing required parameter 'accountId' when calling AccountsApi->GetPartnerHierarchy");
    
            // The same fixed route as the sync version. The accountId again travels in the query
            // string.
            var path = "/accounts/partners/hierarchy";
    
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

            // Must stay in step with the sync version so that both variants send the same query
            // parameter name, "accountId".
            if (accountId != null) queryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "accountId", accountId)); // query parameter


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
                Exception exception = ExceptionFactory("GetPartnerHierarchy", response);
                if (exception != null) throw exception;
            }


            // The async counterpart of the sync hierarchy result. It has the same status, header
            // and model wrapping.
            return new ApiResponse<GetPartnerHierarchyResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (GetPartnerHierarchyResponse) Configuration.ApiClient.Deserialize(response, typeof(GetPartnerHierarchyResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>GetPartnerLicensesResponse</returns>
        public GetPartnerLicensesResponse GetPartnerLicenses(GetPartnerLicensesRequest body)
        {
             // Returns only Data from the sync HTTP-info call. A null body throws ApiException 400
             // there.
             ApiResponse<GetPartnerLicensesResponse> localVarResponse = GetPartnerLicensesWithHttpInfo(body);
             return localVarResponse.Data;
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>ApiResponse of GetPartnerLicensesResponse</returns>
        public ApiResponse<GetPartnerLicensesResponse> GetPartnerLicensesWithHttpInfo (GetPartnerLicensesRequest body)
        {
            // verify the required parameter 'body' is set
            if (body == null)
                throw new ApiException(400, "Missing required parameter 'body' when calling AccountsApi->GetPartnerLicenses");
    
            // A POST on a fixed route. The filter model travels as the JSON body, not as path or
            // query parameters.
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

            // Body was checked for null above, so the GetPartnerLicensesRequest model is
            // serialized.
            if (body != null && body.GetType() != typeof(byte[]))
            {
                postBody = Configuration.ApiClient.Serialize(body); // http body (model) parameter
            }
            else
            {
                postBody = body; // byte array
            }


            // authentication (Bearer) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // Set last among the headers, so it overrides any Authorization entry copied from
                // DefaultHeader.
                headerParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }


            // make the HTTP request
            IRestResponse response = (IRestResponse) Configuration.ApiClient.CallApi(path, 
                Method.POST, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);

            int statusCode = (int) response.StatusCode;
            
            
            if (ExceptionFactory != null)
            {
                // As elsewhere, a null factory or a null result lets any status, including errors,
                // flow into the returned ApiResponse.
                Exception exception = ExceptionFactory("GetPartnerLicenses", response);
                if (exception != null) throw exception;
            }


            // The deserialized partner licenses model, the status code and the headers go into one
            // ApiResponse.
            return new ApiResponse<GetPartnerLicensesResponse>(statusCode,
                response.Headers.ToDictionary(x => x.Name, x => string.Join(",", x.Value)),
                (GetPartnerLicensesResponse) Configuration.ApiClient.Deserialize(response, typeof(GetPartnerLicensesResponse)));
            
        }

        /// <exception cref="CloudApi.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of GetPartnerLicensesResponse</returns>
        public async System.Threading.Tasks.Task<GetPartnerLicensesResponse> GetPartnerLicensesAsync (GetPartnerLicensesRequest body)
        {
             // Awaits GetPartnerLicensesAsyncWithHttpInfo and returns only its Data. The status
             // code and headers are discarded.
             ApiResponse<GetPartnerLicensesResponse> localVarResponse = await GetPartnerLicensesAsyncWithHttpInfo(body);
             return localVarResponse.Data;

        }
    }
}
