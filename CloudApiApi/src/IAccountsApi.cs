using CloudApi.Client;
using CloudApi.Model;

namespace CloudApi.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the accounts endpoints
    /// </summary>
    public interface IAccountsApi : IApiAccessor
    {
        /// <summary>
        /// License summary of the signed-in account
        /// </summary>
        GetLicenseSummaryResponse GetLicenseSummary(GetLicenseSummaryRequest body);

        /// <summary>
        /// License summary of the signed-in account
        /// </summary>
        System.Threading.Tasks.Task<ApiResponse<GetLicenseSummaryResponse>> GetLicenseSummaryAsyncWithHttpInfo(GetLicenseSummaryRequest body);

        /// <summary>
        /// The signed-in account
        /// </summary>
        GetMyAccountResponse GetMyAccount();

        /// <summary>
        /// Option items of a work type
        /// </summary>
        GetOptionItemsResponse GetOptionItems(decimal? id);

        /// <summary>
        /// Order histories
        /// </summary>
        GetOrderHistoriesResponse GetOrderHistories(GetOrderHistoriesRequest body);

        /// <summary>
        /// Partner hierarchy of an account
        /// </summary>
        GetPartnerHierarchyResponse GetPartnerHierarchy(decimal? accountId);

        /// <summary>
        /// Partner licenses
        /// </summary>
        GetPartnerLicensesResponse GetPartnerLicenses(GetPartnerLicensesRequest body);

        /// <summary>
        /// Typists of the signed-in account
        /// </summary>
        GetTypistsResponse GetTypists();
    }
}
