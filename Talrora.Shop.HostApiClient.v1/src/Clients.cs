/*
 * Typed wrappers over the host's v1 REST routes, one class per controller, each passing a fixed
 * relative path to ClientBase. Each route has two overloads: the short one forwards
 * CancellationToken.None to the one that does the work. Reads go through GetAsync with an optional
 * If-None-Match ETag and their arguments as query parameters. Writes go through PostAsync with a
 * JSON body, and just two of them parse a typed result. The clients keep no state between calls
 * beyond the HttpClient each constructor hands to ClientBase.
 */
namespace Talrora.Shop.HostApiClient.v1
{
    public partial class CashWithdrawalClient : ClientBase, ICashWithdrawalClient
    {
        /// <summary>
        /// Hands the HttpClient to ClientBase; both routes below share that instance, so its
        /// timeout and default headers apply to each of their requests.
        /// </summary>
        public CashWithdrawalClient(HttpClient httpClient) : base(httpClient)
        {
        }

        /// <summary>
        /// The short overload passes CancellationToken.None, so only the HttpClient's own timeout
        /// can end a request that hangs.
        /// </summary>
        public Task<SwaggerResponse<DomainDataResultModel>> GetCashWithdrawalReasonAsync(string if_None_Match) => GetCashWithdrawalReasonAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// Parses a single DomainDataResultModel rather than a list; when the If-None-Match value
        /// still matches, the host's 304 leaves Result default and no JSON is read.
        /// </summary>
        public Task<SwaggerResponse<DomainDataResultModel>> GetCashWithdrawalReasonAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<DomainDataResultModel>("api/v1/CashWithdrawal/CashWithdrawalReason", if_None_Match, cancellationToken);

        /// <summary>
        /// Same as the overload below without a token; the envelope becomes the JSON request body.
        /// </summary>
        public Task<SwaggerResponse> RegisterCashWithdrawalAsync(CashWithdrawalRequestModelTransactionEnvelope body) => RegisterCashWithdrawalAsync(body, CancellationToken.None);
        /// <summary>
        /// Posts without parsing a reply, so success carries only the status and headers; any
        /// status outside 2xx and 304 throws ApiException holding the reply text.
        /// </summary>
        public Task<SwaggerResponse> RegisterCashWithdrawalAsync(CashWithdrawalRequestModelTransactionEnvelope body, CancellationToken cancellationToken) => PostAsync("api/v1/CashWithdrawal/RegisterCashWithdrawal", body, cancellationToken);
    }

    public partial class ConfigurationClient : ClientBase, IConfigurationClient
    {
        /// <summary>
        /// The four configuration reads below all use this one HttpClient and each accepts an ETag.
        /// </summary>
        public ConfigurationClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<SwaggerResponse<Systemproperties>> GetKassaConfigurationAsync(string if_None_Match) => GetKassaConfigurationAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// Parses the reply into Systemproperties; a status outside 2xx and 304 throws before any
        /// parsing starts.
        /// </summary>
        public Task<SwaggerResponse<Systemproperties>> GetKassaConfigurationAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<Systemproperties>("api/v1/Configuration/KassaConfiguration", if_None_Match, cancellationToken);

        public Task<SwaggerResponse<ICollection<ProductTransactionTypeGroupDto>>> GetTransactionsConfigurationAsync(string if_None_Match) => GetTransactionsConfigurationAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// Newtonsoft fills an ICollection with a List, so an empty JSON array gives an empty
        /// collection while a 304 gives a null Result; callers need to handle both cases.
        /// </summary>
        public Task<SwaggerResponse<ICollection<ProductTransactionTypeGroupDto>>> GetTransactionsConfigurationAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<ProductTransactionTypeGroupDto>>("api/v1/Configuration/TransactionsConfiguration", if_None_Match, cancellationToken);

        public Task<SwaggerResponse<ICollection<AuthorizationItemDto>>> GetAuthorizationItemAsync(string if_None_Match) => GetAuthorizationItemAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// Same pattern: no query parameters, only the optional If-None-Match header.
        /// </summary>
        public Task<SwaggerResponse<ICollection<AuthorizationItemDto>>> GetAuthorizationItemAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<AuthorizationItemDto>>("api/v1/Configuration/AuthorizationItem", if_None_Match, cancellationToken);

        public Task<SwaggerResponse<ICollection<MenuCommandResultModel>>> GetMenuCommandsConfigurationAsync(string if_None_Match) => GetMenuCommandsConfigurationAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// Menu commands come back as a collection; a 304 leaves Result default.
        /// </summary>
        public Task<SwaggerResponse<ICollection<MenuCommandResultModel>>> GetMenuCommandsConfigurationAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<MenuCommandResultModel>>("api/v1/Configuration/MenuCommandsConfiguration", if_None_Match, cancellationToken);
    }

    public partial class DomainDataClient : ClientBase, IDomainDataClient
    {
        /// <summary>
        /// The three domain data reads below share this HttpClient and differ only in path and
        /// result type.
        /// </summary>
        public DomainDataClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<SwaggerResponse<ICollection<DomainDataResultModel>>> GetDomainDataAsync(string if_None_Match) => GetDomainDataAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// Reads every domain data entry in one call; with no arguments, the request URL is just
        /// the path.
        /// </summary>
        public Task<SwaggerResponse<ICollection<DomainDataResultModel>>> GetDomainDataAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<DomainDataResultModel>>("api/v1/DomainData/DomainData", if_None_Match, cancellationToken);

        public Task<SwaggerResponse<ICollection<ProductPageResultModel>>> GetProductPagesAsync(string if_None_Match) => GetProductPagesAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// Product pages come back as a collection; passing the ETag from an earlier reply lets the
        /// host answer 304 with no body.
        /// </summary>
        public Task<SwaggerResponse<ICollection<ProductPageResultModel>>> GetProductPagesAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<ProductPageResultModel>>("api/v1/DomainData/ProductPages", if_None_Match, cancellationToken);

        public Task<SwaggerResponse<ICollection<ProductPageResultModel>>> GetTablesAsync(string if_None_Match) => GetTablesAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// Tables are parsed with the product page model, so only JSON properties whose names match
        /// that model are filled; with default settings, Newtonsoft skips the others.
        /// </summary>
        public Task<SwaggerResponse<ICollection<ProductPageResultModel>>> GetTablesAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<ProductPageResultModel>>("api/v1/DomainData/Tables", if_None_Match, cancellationToken);
    }

    public partial class DustBagsClient : ClientBase, IDustBagsClient
    {
        /// <summary>
        /// Dust bag reads and the take-all post below go through this HttpClient.
        /// </summary>
        public DustBagsClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<SwaggerResponse<ICollection<DustBagResultModel>>> GetDustBagInShopAsync(string if_None_Match) => GetDustBagInShopAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// Returns the dust bags in the shop as a collection, or a default Result on 304.
        /// </summary>
        public Task<SwaggerResponse<ICollection<DustBagResultModel>>> GetDustBagInShopAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<DustBagResultModel>>("api/v1/DustBags/DustBagInShop", if_None_Match, cancellationToken);

        public Task<SwaggerResponse> TakeAllDustBagsAsync(ObjectTransactionEnvelope body) => TakeAllDustBagsAsync(body, CancellationToken.None);
        /// <summary>
        /// Sends the envelope as JSON; the reply is read as text only so that a failure status can
        /// carry it in ApiException.
        /// </summary>
        public Task<SwaggerResponse> TakeAllDustBagsAsync(ObjectTransactionEnvelope body, CancellationToken cancellationToken) => PostAsync("api/v1/DustBags/TakeAllDustBags", body, cancellationToken);
    }

    public partial class InfoClient : ClientBase, IInfoClient
    {
        /// <summary>
        /// The three info reads below go through this HttpClient.
        /// </summary>
        public InfoClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<SwaggerResponse<ShopInfoResultModel>> GetShopInfoAsync(string if_None_Match) => GetShopInfoAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// Parses one ShopInfoResultModel; with no query values the URL is the bare path.
        /// </summary>
        public Task<SwaggerResponse<ShopInfoResultModel>> GetShopInfoAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<ShopInfoResultModel>("api/v1/Info/ShopInfo", if_None_Match, cancellationToken);

        public Task<SwaggerResponse<ShiftInfoResultModel>> GetShiftInfoAsync(string if_None_Match) => GetShiftInfoAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// Parses one ShiftInfoResultModel; this is the same model the active stock shift route
        /// returns.
        /// </summary>
        public Task<SwaggerResponse<ShiftInfoResultModel>> GetShiftInfoAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<ShiftInfoResultModel>("api/v1/Info/ShiftInfo", if_None_Match, cancellationToken);

        public Task<SwaggerResponse<ICollection<NodeInfoResultModel>>> GetNodeInfoAsync(string if_None_Match) => GetNodeInfoAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// Returns one entry per node as a collection; a 304 leaves Result default.
        /// </summary>
        public Task<SwaggerResponse<ICollection<NodeInfoResultModel>>> GetNodeInfoAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<NodeInfoResultModel>>("api/v1/Info/NodeInfo", if_None_Match, cancellationToken);
    }

    public partial class LocksClient : ClientBase, ILocksClient
    {
        /// <summary>
        /// Lock acquire and release below are both GET requests through this HttpClient.
        /// </summary>
        public LocksClient(HttpClient httpClient) : base(httpClient)
        {
        }

        /// <summary>
        /// The short overload passes CancellationToken.None to the full one.
        /// </summary>
        public Task<SwaggerResponse<LockInfoResultModel>> AcquireAsync(string terminalName, string lockType, string parameter, string if_None_Match) => AcquireAsync(terminalName, lockType, parameter, if_None_Match, CancellationToken.None);
        /// <summary>
        /// Acquire is a GET that carries its arguments in the query in this order. For example,
        /// terminalName "T 1" is escaped to terminalName=T%201. A null lockType or parameter is
        /// dropped from the query rather than sent empty.
        /// </summary>
        public Task<SwaggerResponse<LockInfoResultModel>> AcquireAsync(string terminalName, string lockType, string parameter, string if_None_Match, CancellationToken cancellationToken) => GetAsync<LockInfoResultModel>("api/v1/Locks/Acquire", if_None_Match, cancellationToken, ("terminalName", terminalName), ("lockType", lockType), ("parameter", parameter));

        /// <summary>
        /// The short overload passes CancellationToken.None to the full one.
        /// </summary>
        public Task<SwaggerResponse<LockInfoResultModel>> ReleaseAsync(string terminalName, Guid lockId, string if_None_Match) => ReleaseAsync(terminalName, lockId, if_None_Match, CancellationToken.None);
        /// <summary>
        /// The Guid goes through Convert.ToString, which writes its default 32-digit hyphenated
        /// form; terminalName is escaped before lockId is appended.
        /// </summary>
        public Task<SwaggerResponse<LockInfoResultModel>> ReleaseAsync(string terminalName, Guid lockId, string if_None_Match, CancellationToken cancellationToken) => GetAsync<LockInfoResultModel>("api/v1/Locks/Release", if_None_Match, cancellationToken, ("terminalName", terminalName), ("lockId", lockId));
    }

    public partial class ProductTransactionsClient : ClientBase, IProductTransactionsClient
    {
        /// <summary>
        /// The three product transaction posts below go through this HttpClient.
        /// </summary>
        public ProductTransactionsClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<SwaggerResponse> ProductCustomerTransactionAsync(ProductCustomerTransactionRequestModelTransactionEnvelope body) => ProductCustomerTransactionAsync(body, CancellationToken.None);
        /// <summary>
        /// Posts the customer transaction envelope as JSON and parses no reply.
        /// </summary>
        public Task<SwaggerResponse> ProductCustomerTransactionAsync(ProductCustomerTransactionRequestModelTransactionEnvelope body, CancellationToken cancellationToken) => PostAsync("api/v1/ProductTransactions/ProductCustomerTransaction", body, cancellationToken);

        public Task<SwaggerResponse> ProductAdminTransactionAsync(ProductAdminTransactionRequestModelTransactionEnvelope body) => ProductAdminTransactionAsync(body, CancellationToken.None);
        /// <summary>
        /// Posts the admin transaction envelope as JSON; success carries only status and headers.
        /// </summary>
        public Task<SwaggerResponse> ProductAdminTransactionAsync(ProductAdminTransactionRequestModelTransactionEnvelope body, CancellationToken cancellationToken) => PostAsync("api/v1/ProductTransactions/ProductAdminTransaction", body, cancellationToken);

        public Task<SwaggerResponse> ProductInventoryTransactionAsync(ProductInventRequestModelTransactionEnvelope body) => ProductInventoryTransactionAsync(body, CancellationToken.None);
        /// <summary>
        /// Posts the inventory envelope as JSON; any status outside 2xx and 304 throws
        /// ApiException.
        /// </summary>
        public Task<SwaggerResponse> ProductInventoryTransactionAsync(ProductInventRequestModelTransactionEnvelope body, CancellationToken cancellationToken) => PostAsync("api/v1/ProductTransactions/ProductInventoryTransaction", body, cancellationToken);
    }

    public partial class SafeDepositsClient : ClientBase, ISafeDepositsClient
    {
        /// <summary>
        /// The safe deposit reads and posts below share this HttpClient.
        /// </summary>
        public SafeDepositsClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<SwaggerResponse<SafeDepositResultModel>> GetInShopAsync(string if_None_Match) => GetInShopAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// Parses one SafeDepositResultModel for the shop, or leaves Result default on 304.
        /// </summary>
        public Task<SwaggerResponse<SafeDepositResultModel>> GetInShopAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<SafeDepositResultModel>("api/v1/SafeDeposits/InShop", if_None_Match, cancellationToken);

        public Task<SwaggerResponse<SafeDepositResultModel>> GetSafeDepositContainerByKeyAsync(string keyname, string value, string if_None_Match) => GetSafeDepositContainerByKeyAsync(keyname, value, if_None_Match, CancellationToken.None);
        /// <summary>
        /// Both arguments are escaped into the query, keyname first: a value of "a b" is sent as
        /// value=a%20b. A null argument is left out of the query.
        /// </summary>
        public Task<SwaggerResponse<SafeDepositResultModel>> GetSafeDepositContainerByKeyAsync(string keyname, string value, string if_None_Match, CancellationToken cancellationToken) => GetAsync<SafeDepositResultModel>("api/v1/SafeDeposits/SafeDepositContainerByKey", if_None_Match, cancellationToken, ("keyname", keyname), ("value", value));

        public Task<SwaggerResponse<SafeDepositResultModel>> RegisterSafeDepositContainerAsync(SafeDepositRequestModelTransactionEnvelope body) => RegisterSafeDepositContainerAsync(body, CancellationToken.None);
        /// <summary>
        /// This post and EnterShift are the only posts here that ask ClientBase to parse the reply,
        /// giving a SafeDepositResultModel.
        /// </summary>
        public Task<SwaggerResponse<SafeDepositResultModel>> RegisterSafeDepositContainerAsync(SafeDepositRequestModelTransactionEnvelope body, CancellationToken cancellationToken) => PostAsync<SafeDepositResultModel>("api/v1/SafeDeposits/RegisterSafeDepositContainer", body, cancellationToken);

        public Task<SwaggerResponse> TakeAllSafeDepositContainersAsync(ObjectTransactionEnvelope body) => TakeAllSafeDepositContainersAsync(body, CancellationToken.None);
        /// <summary>
        /// Posts the envelope as JSON and parses no reply.
        /// </summary>
        public Task<SwaggerResponse> TakeAllSafeDepositContainersAsync(ObjectTransactionEnvelope body, CancellationToken cancellationToken) => PostAsync("api/v1/SafeDeposits/TakeAllSafeDepositContainers", body, cancellationToken);
    }

    public partial class ShiftProductsClient : ClientBase, IShiftProductsClient
    {
        /// <summary>
        /// The shift product reads below share this HttpClient; all but one return
        /// ShiftProductResultModel collections.
        /// </summary>
        public ShiftProductsClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<SwaggerResponse<ICollection<ShiftProductResultModel>>> GetProductsFromCurrentStockshiftAsync(string if_None_Match) => GetProductsFromCurrentStockshiftAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// No query values, so the URL is the bare path; a 304 leaves Result default.
        /// </summary>
        public Task<SwaggerResponse<ICollection<ShiftProductResultModel>>> GetProductsFromCurrentStockshiftAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<ShiftProductResultModel>>("api/v1/ShiftProducts/ProductsFromCurrentStockshift", if_None_Match, cancellationToken);

        public Task<SwaggerResponse<ICollection<ShiftProductResultModel>>> GetProductsByPageAsync(Guid pageId, string if_None_Match) => GetProductsByPageAsync(pageId, if_None_Match, CancellationToken.None);
        /// <summary>
        /// The page Guid is sent as pageId in its default hyphenated text form.
        /// </summary>
        public Task<SwaggerResponse<ICollection<ShiftProductResultModel>>> GetProductsByPageAsync(Guid pageId, string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<ShiftProductResultModel>>("api/v1/ShiftProducts/ProductsByPage", if_None_Match, cancellationToken, ("pageId", pageId));

        public Task<SwaggerResponse<ICollection<ShiftProductResultModel>>> GetProductsByStockshiftAsync(int stockshift, string if_None_Match) => GetProductsByStockshiftAsync(stockshift, if_None_Match, CancellationToken.None);
        /// <summary>
        /// The int goes through the invariant culture, so 1234 is sent as stockshift=1234 with no
        /// group separator.
        /// </summary>
        public Task<SwaggerResponse<ICollection<ShiftProductResultModel>>> GetProductsByStockshiftAsync(int stockshift, string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<ShiftProductResultModel>>("api/v1/ShiftProducts/ProductsByStockshift", if_None_Match, cancellationToken, ("stockshift", stockshift));

        public Task<SwaggerResponse<ICollection<ShiftProductResultModel>>> GetProductsByUsershiftAsync(int usershift, string if_None_Match) => GetProductsByUsershiftAsync(usershift, if_None_Match, CancellationToken.None);
        /// <summary>
        /// Same as the stock shift read, with the number sent as usershift.
        /// </summary>
        public Task<SwaggerResponse<ICollection<ShiftProductResultModel>>> GetProductsByUsershiftAsync(int usershift, string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<ShiftProductResultModel>>("api/v1/ShiftProducts/ProductsByUsershift", if_None_Match, cancellationToken, ("usershift", usershift));

        public Task<SwaggerResponse<ICollection<ShiftProductResultModel>>> GetProductsForInventoryAsync(string if_None_Match) => GetProductsForInventoryAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// Returns the products for inventory as a collection.
        /// </summary>
        public Task<SwaggerResponse<ICollection<ShiftProductResultModel>>> GetProductsForInventoryAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<ShiftProductResultModel>>("api/v1/ShiftProducts/ProductsForInventory", if_None_Match, cancellationToken);

        public Task<SwaggerResponse<ICollection<MenuProductResultModel>>> GetProductsForMenuAsync(string if_None_Match) => GetProductsForMenuAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// Parses MenuProductResultModel items instead of shift products.
        /// </summary>
        public Task<SwaggerResponse<ICollection<MenuProductResultModel>>> GetProductsForMenuAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<MenuProductResultModel>>("api/v1/ShiftProducts/ProductsForMenu", if_None_Match, cancellationToken);
    }

    public partial class ShiftReportDataRepositoryClient : ClientBase, IShiftReportDataRepositoryClient
    {
        /// <summary>
        /// The two shift report reads below share this HttpClient and each takes an int id.
        /// </summary>
        public ShiftReportDataRepositoryClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<SwaggerResponse<ICollection<ShiftProductResultModel>>> GetShiftRepositoryDataAsync(int id, string if_None_Match) => GetShiftRepositoryDataAsync(id, if_None_Match, CancellationToken.None);
        /// <summary>
        /// Sends the id as id=&lt;number&gt; using the invariant culture.
        /// </summary>
        public Task<SwaggerResponse<ICollection<ShiftProductResultModel>>> GetShiftRepositoryDataAsync(int id, string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<ShiftProductResultModel>>("api/v1/ShiftReportDataRepository/ShiftRepositoryData", if_None_Match, cancellationToken, ("id", id));

        public Task<SwaggerResponse<ICollection<UserShiftReportResultModel>>> GetShiftInfoAllAsync(int id, string if_None_Match) => GetShiftInfoAllAsync(id, if_None_Match, CancellationToken.None);
        /// <summary>
        /// Same id query as the read above, parsed into UserShiftReportResultModel items.
        /// </summary>
        public Task<SwaggerResponse<ICollection<UserShiftReportResultModel>>> GetShiftInfoAllAsync(int id, string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<UserShiftReportResultModel>>("api/v1/ShiftReportDataRepository/ShiftInfoAll", if_None_Match, cancellationToken, ("id", id));
    }

    public partial class ShiftsClient : ClientBase, IShiftsClient
    {
        /// <summary>
        /// The shift reads and posts below share this HttpClient.
        /// </summary>
        public ShiftsClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<SwaggerResponse<ICollection<StockShiftResultModel>>> GetStockshiftsAsync(DateTimeOffset? toDate, DateTimeOffset? fromDate, int? take, string if_None_Match) => GetStockshiftsAsync(toDate, fromDate, take, if_None_Match, CancellationToken.None);
        /// <summary>
        /// The query keeps the order toDate, fromDate, take, and any null is dropped. For example,
        /// only take 10 gives api/v1/Shifts/Stockshifts?take=10, while a date is sent in round-trip
        /// "o" form with its colons escaped as %3A.
        /// </summary>
        public Task<SwaggerResponse<ICollection<StockShiftResultModel>>> GetStockshiftsAsync(DateTimeOffset? toDate, DateTimeOffset? fromDate, int? take, string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<StockShiftResultModel>>("api/v1/Shifts/Stockshifts", if_None_Match, cancellationToken, ("toDate", toDate), ("fromDate", fromDate), ("take", take));

        public Task<SwaggerResponse<ICollection<UserShiftResultModel>>> GetUsershiftsAsync(DateTimeOffset? toDate, DateTimeOffset? fromDate, int? take, string if_None_Match) => GetUsershiftsAsync(toDate, fromDate, take, if_None_Match, CancellationToken.None);
        /// <summary>
        /// Same query rules as the stock shift read above, for user shifts.
        /// </summary>
        public Task<SwaggerResponse<ICollection<UserShiftResultModel>>> GetUsershiftsAsync(DateTimeOffset? toDate, DateTimeOffset? fromDate, int? take, string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<UserShiftResultModel>>("api/v1/Shifts/Usershifts", if_None_Match, cancellationToken, ("toDate", toDate), ("fromDate", fromDate), ("take", take));

        public Task<SwaggerResponse<ShiftInfoResultModel>> GetActiveStockshiftAsync(string if_None_Match) => GetActiveStockshiftAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// Parses one ShiftInfoResultModel; a 304 leaves Result default.
        /// </summary>
        public Task<SwaggerResponse<ShiftInfoResultModel>> GetActiveStockshiftAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<ShiftInfoResultModel>("api/v1/Shifts/ActiveStockshift", if_None_Match, cancellationToken);

        public Task<SwaggerResponse> CloseAllAsync() => CloseAllAsync(CancellationToken.None);
        /// <summary>
        /// Sends a POST with no content at all, because the body is null and there are no query
        /// values.
        /// </summary>
        public Task<SwaggerResponse> CloseAllAsync(CancellationToken cancellationToken) => PostAsync("api/v1/Shifts/CloseAll", null, cancellationToken);

        public Task<SwaggerResponse> PostCashBalanceAsync(CashBalanceRequestModelTransactionEnvelope body) => PostCashBalanceAsync(body, CancellationToken.None);
        /// <summary>
        /// Posts the cash balance envelope as JSON and parses no reply.
        /// </summary>
        public Task<SwaggerResponse> PostCashBalanceAsync(CashBalanceRequestModelTransactionEnvelope body, CancellationToken cancellationToken) => PostAsync("api/v1/Shifts/PostCashBalance", body, cancellationToken);

        public Task<SwaggerResponse> LeaveShiftAsync(UserRequestModelTransactionEnvelope body) => LeaveShiftAsync(body, CancellationToken.None);
        /// <summary>
        /// Posts the user envelope as JSON; a failure status throws ApiException.
        /// </summary>
        public Task<SwaggerResponse> LeaveShiftAsync(UserRequestModelTransactionEnvelope body, CancellationToken cancellationToken) => PostAsync("api/v1/Shifts/LeaveShift", body, cancellationToken);

        public Task<SwaggerResponse<EnterShiftResultModel>> EnterShiftAsync(Guid userId) => EnterShiftAsync(userId, CancellationToken.None);
        /// <summary>
        /// A POST with no body that puts userId in the query in its hyphenated Guid form, and
        /// parses the reply into EnterShiftResultModel.
        /// </summary>
        public Task<SwaggerResponse<EnterShiftResultModel>> EnterShiftAsync(Guid userId, CancellationToken cancellationToken) => PostAsync<EnterShiftResultModel>("api/v1/Shifts/EnterShift", null, cancellationToken, ("userId", userId));
    }

    public partial class StockClient : ClientBase, IStockClient
    {
        /// <summary>
        /// The stock read and the inventory posts below share this HttpClient.
        /// </summary>
        public StockClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<SwaggerResponse<StockResultModel>> GetTotalStockAsync(string if_None_Match) => GetTotalStockAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// Parses one StockResultModel, or leaves Result default on 304.
        /// </summary>
        public Task<SwaggerResponse<StockResultModel>> GetTotalStockAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<StockResultModel>("api/v1/Stock/TotalStock", if_None_Match, cancellationToken);

        public Task<SwaggerResponse> InventAutoAsync() => InventAutoAsync(CancellationToken.None);
        /// <summary>
        /// Posts with neither a body nor query values, so the request has no content.
        /// </summary>
        public Task<SwaggerResponse> InventAutoAsync(CancellationToken cancellationToken) => PostAsync("api/v1/Stock/InventAuto", null, cancellationToken);

        public Task<SwaggerResponse> InventPreFillAsync(InventoryRequestModelTransactionEnvelope body) => InventPreFillAsync(body, CancellationToken.None);
        /// <summary>
        /// Posts the inventory envelope as JSON and parses no reply.
        /// </summary>
        public Task<SwaggerResponse> InventPreFillAsync(InventoryRequestModelTransactionEnvelope body, CancellationToken cancellationToken) => PostAsync("api/v1/Stock/InventPreFill", body, cancellationToken);

        public Task<SwaggerResponse> InventorySetProductsToMeasureAsync(object inventoryType) => InventorySetProductsToMeasureAsync(inventoryType, CancellationToken.None);
        /// <summary>
        /// The object goes through Convert.ToString with the invariant culture, so an enum value is
        /// sent by its name; a null drops the parameter and the POST goes out with no query and no
        /// body.
        /// </summary>
        public Task<SwaggerResponse> InventorySetProductsToMeasureAsync(object inventoryType, CancellationToken cancellationToken) => PostAsync("api/v1/Stock/InventorySetProductsToMeasure", null, cancellationToken, ("inventoryType", inventoryType));
    }

    public partial class SupplyBagsClient : ClientBase, ISupplyBagsClient
    {
        /// <summary>
        /// The supply bag reads and posts below share this HttpClient.
        /// </summary>
        public SupplyBagsClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<SwaggerResponse<ICollection<SupplyBagResultModel>>> GetSupplyBagsAsync(string if_None_Match) => GetSupplyBagsAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// Returns all supply bags as a collection.
        /// </summary>
        public Task<SwaggerResponse<ICollection<SupplyBagResultModel>>> GetSupplyBagsAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<SupplyBagResultModel>>("api/v1/SupplyBags/SupplyBags", if_None_Match, cancellationToken);

        public Task<SwaggerResponse<ICollection<SupplyBagResultModel>>> GetSupplyBagsInShopAsync(string if_None_Match) => GetSupplyBagsInShopAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// Returns the supply bags in the shop as a collection.
        /// </summary>
        public Task<SwaggerResponse<ICollection<SupplyBagResultModel>>> GetSupplyBagsInShopAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<SupplyBagResultModel>>("api/v1/SupplyBags/SupplyBagsInShop", if_None_Match, cancellationToken);

        public Task<SwaggerResponse<SupplyBagResultModel>> GetSupplyBagByKeyAsync(string keyname, string value, string if_None_Match) => GetSupplyBagByKeyAsync(keyname, value, if_None_Match, CancellationToken.None);
        /// <summary>
        /// Escapes keyname and value into the query, and drops either one when it is null.
        /// </summary>
        public Task<SwaggerResponse<SupplyBagResultModel>> GetSupplyBagByKeyAsync(string keyname, string value, string if_None_Match, CancellationToken cancellationToken) => GetAsync<SupplyBagResultModel>("api/v1/SupplyBags/SupplyBagByKey", if_None_Match, cancellationToken, ("keyname", keyname), ("value", value));

        public Task<SwaggerResponse> RegisterSupplyBagInShopAsync(SupplyBagRequestModelTransactionEnvelope body) => RegisterSupplyBagInShopAsync(body, CancellationToken.None);
        /// <summary>
        /// Posts the supply bag envelope as JSON and parses no reply.
        /// </summary>
        public Task<SwaggerResponse> RegisterSupplyBagInShopAsync(SupplyBagRequestModelTransactionEnvelope body, CancellationToken cancellationToken) => PostAsync("api/v1/SupplyBags/RegisterSupplyBagInShop", body, cancellationToken);

        public Task<SwaggerResponse> AddSupplyBagToTrayAsync(SupplyBagRequestModelTransactionEnvelope body) => AddSupplyBagToTrayAsync(body, CancellationToken.None);
        /// <summary>
        /// Takes the same envelope type as register and return; only the path tells the host which
        /// action to take.
        /// </summary>
        public Task<SwaggerResponse> AddSupplyBagToTrayAsync(SupplyBagRequestModelTransactionEnvelope body, CancellationToken cancellationToken) => PostAsync("api/v1/SupplyBags/AddSupplyBagToTray", body, cancellationToken);

        public Task<SwaggerResponse> ReturnSupplyBagAsync(SupplyBagRequestModelTransactionEnvelope body) => ReturnSupplyBagAsync(body, CancellationToken.None);
        /// <summary>
        /// Posts the envelope as JSON; a failure status throws ApiException holding the reply text.
        /// </summary>
        public Task<SwaggerResponse> ReturnSupplyBagAsync(SupplyBagRequestModelTransactionEnvelope body, CancellationToken cancellationToken) => PostAsync("api/v1/SupplyBags/ReturnSupplyBag", body, cancellationToken);
    }

    public partial class TextMessageClient : ClientBase, ITextMessageClient
    {
        /// <summary>
        /// The two text message reads below share this HttpClient.
        /// </summary>
        public TextMessageClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public Task<SwaggerResponse<TextMessageResultModel>> GetTextMessageAsync(object type, string if_None_Match) => GetTextMessageAsync(type, if_None_Match, CancellationToken.None);
        /// <summary>
        /// Type is an object that goes through Convert.ToString with the invariant culture, so an
        /// enum is sent by name; a null drops the parameter and the URL is the bare path.
        /// </summary>
        public Task<SwaggerResponse<TextMessageResultModel>> GetTextMessageAsync(object type, string if_None_Match, CancellationToken cancellationToken) => GetAsync<TextMessageResultModel>("api/v1/TextMessage/TextMessage", if_None_Match, cancellationToken, ("type", type));

        public Task<SwaggerResponse<ICollection<TextMessageResultModel>>> GetTextMessagesAsync(string if_None_Match) => GetTextMessagesAsync(if_None_Match, CancellationToken.None);
        /// <summary>
        /// Returns every text message as a collection; a 304 leaves Result default.
        /// </summary>
        public Task<SwaggerResponse<ICollection<TextMessageResultModel>>> GetTextMessagesAsync(string if_None_Match, CancellationToken cancellationToken) => GetAsync<ICollection<TextMessageResultModel>>("api/v1/TextMessage/TextMessages", if_None_Match, cancellationToken);
    }

    // AddHostApi registers a users client, but Client.cs declares no members for it.
    public partial interface IUsersClient
    {
    }

    public partial class UsersClient : ClientBase, IUsersClient
    {
        /// <summary>
        /// This constructor only hands the HttpClient to ClientBase.
        /// </summary>
        public UsersClient(HttpClient httpClient) : base(httpClient)
        {
        }
    }
}
