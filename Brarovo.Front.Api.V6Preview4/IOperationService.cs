/*
 * Declares the single service surface through which a caller reads the host's organization, menu,
 * order, delivery, reservation, client and payment data, and asks the host to bill, pay, print,
 * cook, cancel and edit. AuthenticateByPin is the only member that returns an ICredentials, and
 * most state-changing methods take one as their first argument, so a caller normally authenticates
 * before acting. Edits follow a two-step order: CreateEditSession, then SubmitChanges with
 * credentials. Lookups by id come in pairs, a Get form annotated NotNull and a TryGet form
 * annotated CanBeNull. Register methods hand back an IDisposable per registration.
 */
using System;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4
{
    /// <summary>
    /// Every member is a method, with no properties or events, so all host state is reached through
    /// calls and nothing is cached on the interface itself.
    /// </summary>
    public interface IOperationService
    {
        /// <summary>
        /// Turns a PIN string into credentials; the result is annotated non-null, and it is the
        /// value the credential-taking operations further down expect.
        /// </summary>
        [NotNull]
        Data.Security.ICredentials AuthenticateByPin([NotNull] string pin);

        /// <summary>
        /// Resolves the user behind credentials obtained from AuthenticateByPin or elsewhere.
        /// </summary>
        [NotNull]
        Data.Security.IUser GetUser([NotNull] Data.Security.ICredentials credentials);

        /// <summary>
        /// Takes a revision number rather than a date; the non-null list means a caller with
        /// nothing new to read should expect an empty list, not null.
        /// </summary>
        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Orders.IDeliveryOrder> GetUpdatedDeliveryOrders(int revisionFrom);

        [NotNull]
        bool IsActiveForDeliveries([NotNull] Data.Orders.IDiscountType discountType);

        [NotNull]
        Data.Orders.IDeliveryTerminalWorkload CalculateDeliveryTerminalWorkload();

        [NotNull]
        Data.Organization.Sections.IRestaurantSection GetDeliverySection();

        [NotNull]
        bool IsDeliveryActive();

        [NotNull]
        bool IsDeliveryConfirmationActive();

        /// <summary>
        /// Needs the acting credentials, the delivery and a cancel cause; GetDeliveryCancelCauses
        /// and TryGetDeliveryCancelCauseById supply cause values of the required type.
        /// </summary>
        void CancelNewDelivery([NotNull] Data.Security.ICredentials credentials, [NotNull] Data.Orders.IDeliveryOrder delivery, [NotNull] Data.Brd.IDeliveryCancelCause cancelCause);

        /// <summary>
        /// Unlike the other delivery operations it takes a delivery id instead of an IDeliveryOrder
        /// and no credentials; Marks maps Guid keys to integer marks, and none of the parameters
        /// carry nullability annotations.
        /// </summary>
        void ChangeDeliveryOpinion(Guid DeliveryId, string OpinionComment, System.Collections.Generic.IDictionary<Guid, int> Marks);

        [NotNull]
        Guid GetAgentId();

        [NotNull]
        Data.Organization.ITerminalsGroup GetHostTerminalsGroup();

        [NotNull]
        Data.Organization.IHostTerminal GetHostTerminal();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Organization.IPointOfSale> GetHostTerminalPointsOfSale();

        [NotNull]
        System.Globalization.CultureInfo GetHostTerminalCultureInfo();

        [NotNull]
        Data.Organization.IRestaurant GetHostRestaurant();

        [NotNull]
        Data.Organization.IDeliverySettings GetHostDeliverySettings();

        /// <summary>
        /// Returns the full order list; for a single known id, GetOrderById or TryGetOrderById
        /// avoids walking this list.
        /// </summary>
        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Orders.IOrder> GetOrders();

        /// <summary>
        /// The non-null Get form of the order lookup; TryGetOrderById is the form whose contract
        /// allows null, so code that may hold a stale or unknown id should call that one and test
        /// the result.
        /// </summary>
        [NotNull]
        Data.Orders.IOrder GetOrderById(Guid id);

        [CanBeNull]
        Data.Orders.IOrder TryGetOrderById(Guid id);

        /// <summary>
        /// Reads one value by order id and string key; the result may be null, which callers must
        /// treat as an absent entry.
        /// </summary>
        [CanBeNull]
        string TryGetOrderExternalDataByKey(Guid orderId, string key);

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Orders.IRemovalType> GetActiveRemovalTypes();

        /// <summary>
        /// The Obsolete attribute has no error flag, so existing callers still compile and only
        /// receive a warning.
        /// </summary>
        [Obsolete("Use GetActiveProducts instead to get active products or GetAllProducts to get all (both active and inactive) products.")]
        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IProduct> GetProducts();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IProduct> GetActiveProducts();

        [Obsolete("Use GetAllProducts instead to get all active and inactive products.")]
        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IProduct> GetInactiveProducts();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IProduct> GetAllProducts();

        [NotNull]
        Data.DataTransferObjects.HierarchicalMenu GetHierarchicalMenu();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IQuickMenuPage> GetQuickMenu([NotNull] Data.Organization.Sections.IRestaurantSection restaurantSection, System.DayOfWeek dayOfWeek);

        /// <summary>
        /// Returns a mutable Dictionary keyed by IProduct, the same shape
        /// CheckProductsSellingRestrictions accepts, so lookups in it depend on how the IProduct
        /// instances compare for equality.
        /// </summary>
        [NotNull]
        System.Collections.Generic.Dictionary<Data.Assortment.IProduct, decimal> GetProductsRemainingAmounts();

        /// <summary>
        /// Checks one product, while CheckProductsSellingRestrictions checks a batch of products
        /// with amounts under given credentials.
        /// </summary>
        bool IsProductSellingRestricted([NotNull] Data.Assortment.IProduct product);

        /// <summary>
        /// Size and price category may each be null; the pricing time is passed explicitly so a
        /// price can be asked for at a moment other than the current one.
        /// </summary>
        decimal GetPrice(Data.Assortment.IProduct product, [CanBeNull] Data.Assortment.IProductSize productSize, [CanBeNull] Data.Orders.IPriceCategory priceCategory, DateTime pricingTime);

        [Obsolete("Use SearchStreets method for effective application-side search. Transferring all streets for plugin-side filtering may nagatively affect performance.")]
        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Brd.IStreet> GetAllStreets();

        [Obsolete("Use SearchStreets method for effective application-side search. Transferring all streets for plugin-side filtering may nagatively affect performance.")]
        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Brd.IStreet> GetActiveStreets();

        /// <summary>
        /// With defaults, a call with only a query runs a prefix search on street names; cities may
        /// be left null, as its annotation allows.
        /// </summary>
        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Brd.IStreet> SearchStreets([NotNull] string query, Data.Search.SearchType searchType = Data.Search.SearchType.Prefix, Data.Search.StreetFields fields = Data.Search.StreetFields.Name, [CanBeNull] System.Collections.Generic.IReadOnlyList<Data.Brd.ICity> cities = null);

        /// <summary>
        /// With defaults, a call with only a query runs a prefix search over all client fields;
        /// TryGetClientByPhone is the single-result lookup by phone.
        /// </summary>
        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Brd.IClient> SearchClients([NotNull] string query, Data.Search.SearchType searchType = Data.Search.SearchType.Prefix, Data.Search.ClientFields fields = Data.Search.ClientFields.All);

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IProductSize> GetProductScaleSizes([NotNull] Data.Assortment.IProductScale productScale);

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Orders.IDeliveryOrder> GetRelatedDeliveryOrders([NotNull] Data.Orders.IDeliveryOrder delivery);

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Organization.Sections.IRestaurantSection> GetRestaurantSections();

        /// <summary>
        /// Takes a session created by CreateEditSession; the returned ISubmittedEntities is
        /// annotated non-null.
        /// </summary>
        [NotNull]
        Editors.ISubmittedEntities SubmitChanges([NotNull] Data.Security.ICredentials credentials, [NotNull] Editors.IEditSession editSession);

        [NotNull]
        Editors.IEditSession CreateEditSession();

        /// <summary>
        /// Each message kind has two overloads; the three-argument forms add a nullable TimeSpan,
        /// so null may be passed there explicitly.
        /// </summary>
        void AddErrorMessage([NotNull] string message, [NotNull] string sender);

        void AddErrorMessage([NotNull] string message, [NotNull] string sender, TimeSpan? timeout);

        void AddWarningMessage([NotNull] string message, [NotNull] string sender);

        void AddWarningMessage([NotNull] string message, [NotNull] string sender, TimeSpan? timeout);

        void AddNotificationMessage([NotNull] string message, [NotNull] string sender);

        void AddNotificationMessage([NotNull] string message, [NotNull] string sender, TimeSpan? timeout);

        void PrintOrderItems([NotNull] Data.Security.ICredentials credentials, [NotNull] Data.Orders.IOrder order, [NotNull] System.Collections.Generic.IReadOnlyList<Data.Orders.IOrderRootItem> orderItems);

        /// <summary>
        /// Omitting the last argument selects PrinterSelectionMode.Default.
        /// </summary>
        void PrintBillCheque([NotNull] Data.Security.ICredentials credentials, [NotNull] Data.Orders.IOrder order, Data.Print.PrinterSelectionMode printerSelectionMode = Data.Print.PrinterSelectionMode.Default);

        /// <summary>
        /// Takes an integer tape width along with the order and returns a non-null string.
        /// </summary>
        [NotNull]
        string BillOrder([NotNull] Data.Security.ICredentials credentials, [NotNull] Data.Orders.IOrder order, int tapeWidth);

        void CancelBill([NotNull] Data.Security.ICredentials credentials, [NotNull] Data.Orders.IOrder order);

        /// <summary>
        /// Starts cooking by course, whereas StartProductsCooking takes an explicit list of cooking
        /// items.
        /// </summary>
        void StartCourseCooking([NotNull] Data.Security.ICredentials credentials, [NotNull] Data.Orders.IOrder order, Data.Orders.OrderItemCourse course);

        /// <summary>
        /// The item lists returned by GetOrderItemProductGroups have the same element type this
        /// method takes, so one inner list from that result can be passed here directly.
        /// </summary>
        void StartProductsCooking([NotNull] Data.Security.ICredentials credentials, [NotNull] Data.Orders.IOrder order, [NotNull] System.Collections.Generic.IReadOnlyList<Data.Orders.IOrderCookingItem> products);

        void PrintBanquet([NotNull] Data.Security.ICredentials credentials, [NotNull] Data.Brd.IReserve banquet);

        void PrintTableReservedCheque([NotNull] Data.Security.ICredentials credentials, [NotNull] Data.Brd.IReserve reserve);

        /// <summary>
        /// The payment type parameter has the same type as the entries returned by
        /// GetPaymentTypesToPayOutOnUser, and the sum is a decimal.
        /// </summary>
        void PayOrderAndPayOutOnUser([NotNull] Data.Security.ICredentials credentials, [NotNull] Data.Orders.IOrder order, [NotNull] Data.Payments.IPaymentType paymentType, decimal sum);

        void PayOrder([NotNull] Data.Security.ICredentials credentials, [NotNull] Data.Orders.IOrder order);

        /// <summary>
        /// Returns a non-null list of orders and requires credentials, while
        /// NeedToSplitOrderBeforePayment below inspects an order without any.
        /// </summary>
        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Orders.IOrder> SplitOrderBetweenCashRegisters([NotNull] Data.Security.ICredentials credentials, [NotNull] Data.Orders.IOrder order);

        [NotNull]
        Data.DataTransferObjects.CheckSplitResultDto NeedToSplitOrderBeforePayment([NotNull] Data.Orders.IOrder order);

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Payments.IPaymentType> GetPaymentTypesToPayOutOnUser();

        bool CheckCanEditOrder([NotNull] Data.Security.ICredentials credentials, [NotNull] Data.Orders.IOrder order);

        Data.Orders.ProductsSellingRestrictions CheckProductsSellingRestrictions([NotNull] Data.Security.ICredentials credentials, System.Collections.Generic.Dictionary<Data.Assortment.IProduct, decimal> productsAndAmount);

        /// <summary>
        /// canProcessPaymentReturnWithoutOrder defaults to false, so a processor registered with
        /// one argument has that flag off.
        /// </summary>
        [NotNull]
        IDisposable RegisterPaymentSystem([NotNull] IExternalPaymentProcessor paymentProcessor, bool canProcessPaymentReturnWithoutOrder = false);

        [NotNull]
        IDisposable RegisterCashRegisterFactory([NotNull] Devices.ICashRegisterFactory cashRegisterFactory);

        [NotNull]
        IDisposable RegisterScaleFactory([NotNull] Devices.IScaleFactory scaleFactory);

        [NotNull]
        IDisposable RegisterChequeTaskProcessor([NotNull] Devices.ChequeTaskProcessor.IChequeTaskProcessor chequeTaskProcessor);

        /// <summary>
        /// Answers per product and payment type pair; checking a whole order means calling it once
        /// for each product.
        /// </summary>
        bool CanProductBePaidWithPaymentType([NotNull] Data.Assortment.IProduct product, [NotNull] Data.Payments.IPaymentType paymentType);

        /// <summary>
        /// Plain deletion; DeleteOrderAndHideItemsFromOlap is the variant with the same parameters
        /// that also hides the items from OLAP.
        /// </summary>
        void DeleteOrder([NotNull] Data.Security.ICredentials credentials, [NotNull] Data.Orders.IOrder order);

        void CancelReserve([NotNull] Data.Security.ICredentials credentials, [NotNull] Data.Brd.IReserve reserve, Data.Brd.ReserveCancelReason reason);

        [NotNull]
        bool IsAllCafeSessionsOpen();

        [NotNull]
        bool IsMultiCashRegisterConfiguration();

        /// <summary>
        /// Returns a list of lists, each inner list grouping cooking items of one order.
        /// </summary>
        [NotNull]
        System.Collections.Generic.IReadOnlyList<System.Collections.Generic.IReadOnlyList<Data.Orders.IOrderCookingItem>> GetOrderItemProductGroups([NotNull] Data.Orders.IOrder order);

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.PreliminaryOrders.IPreliminaryOrder> GetPreliminaryOrders();

        [NotNull]
        Data.PreliminaryOrders.IPreliminaryOrder GetPreliminaryOrderById(Guid id);

        [CanBeNull]
        Data.PreliminaryOrders.IPreliminaryOrder TryGetPreliminaryOrderById(Guid id);

        /// <summary>
        /// Number and origin name may be null, but the product list must be given; no credentials
        /// are taken, in contrast to the operations on regular orders.
        /// </summary>
        [NotNull]
        Data.PreliminaryOrders.IPreliminaryOrder CreatePreliminaryOrder([CanBeNull] string number, [CanBeNull] string originName, [NotNull] System.Collections.Generic.IReadOnlyList<Data.DataTransferObjects.PreliminaryOrderItemProduct> products);

        void DeletePreliminaryOrder([NotNull] Data.PreliminaryOrders.IPreliminaryOrder order);

        /// <summary>
        /// Takes the same value shapes as CreatePreliminaryOrder, supplied as new values for an
        /// existing preliminary order.
        /// </summary>
        void ChangePreliminaryOrder([NotNull] Data.PreliminaryOrders.IPreliminaryOrder order, [CanBeNull] string newNumber, [CanBeNull] string newOriginName, [NotNull] System.Collections.Generic.IReadOnlyList<Data.DataTransferObjects.PreliminaryOrderItemProduct> newProducts);

        void EnablePreliminaryOrdersScreen();

        /// <summary>
        /// Card number and owner name are required; price category and card discount type may be
        /// null.
        /// </summary>
        [NotNull]
        Data.Orders.IDiscountCard CreateOrUpdateDiscountCard([NotNull] string cardNumber, [NotNull] string ownerName, [CanBeNull] Data.Orders.IPriceCategory priceCategory, [CanBeNull] Data.Orders.IDiscountType cardDiscountType);

        /// <summary>
        /// Both client operations return a bool rather than throwing away the outcome, so callers
        /// should check the result.
        /// </summary>
        bool AddClientToOrder([NotNull] Data.Security.ICredentials credentials, [NotNull] Data.Orders.IOrder order, [NotNull] Data.Brd.IClient client);

        bool RemoveOrderClient([NotNull] Data.Security.ICredentials credentials, [NotNull] Data.Orders.IOrder order, [NotNull] Data.Brd.IClient client);

        /// <summary>
        /// Lists payment types for a given processor, the kind of object passed to
        /// RegisterPaymentSystem.
        /// </summary>
        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Payments.IPaymentType> GetActivePaymentTypes([NotNull] IExternalPaymentProcessor processor);

        /// <summary>
        /// Returns null when the contract allows it, so callers must handle a missing settings
        /// object for the order and discount item.
        /// </summary>
        [CanBeNull]
        Data.Orders.ISelectiveDiscountItemSettings GetSelectiveDiscountItemSettings([NotNull] Data.Orders.IOrder Order, [NotNull] Data.Orders.IDiscountItem DiscountItem);

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Orders.IAppliedDiscountItem> GetOrderAppliedDiscounts([NotNull] Data.Orders.IOrder Order);

        [CanBeNull]
        Data.Brd.IClient TryGetClientByPhone([NotNull] string phone);

        /// <summary>
        /// The cheque info parameter defaults to null, so it may be omitted entirely.
        /// </summary>
        void ProcessPrepay([NotNull] Data.Security.ICredentials credentials, [NotNull] Data.Orders.IOrder order, [NotNull] Data.Payments.IPaymentItem paymentItem, [CanBeNull] Data.Payments.ChequeAdditionalInfo chequeAdditionalInfo = null);

        void DeleteOrderAndHideItemsFromOlap([NotNull] Data.Security.ICredentials credentials, [NotNull] Data.Orders.IOrder order);

        void CancelNewDeliveryAndHideItemsFromOlap([NotNull] Data.Security.ICredentials credentials, [NotNull] Data.Orders.IDeliveryOrder delivery, [NotNull] Data.Brd.IDeliveryCancelCause cancelCause);

        /// <summary>
        /// Opening and closing a cafe session both need credentials; IsAllCafeSessionsOpen reports
        /// state without them.
        /// </summary>
        void OpenCafeSession([NotNull] Data.Security.ICredentials credentials);

        void CloseCafeSession([NotNull] Data.Security.ICredentials credentials);

        /// <summary>
        /// Section defaults to null and checkIsConfigured to false; the result may be null, so
        /// callers must check it before passing it to Print.
        /// </summary>
        [CanBeNull]
        Data.Print.IPrinterRef TryGetBillPrinter([CanBeNull] Data.Organization.Sections.IRestaurantSection section = null, bool checkIsConfigured = false);

        [CanBeNull]
        Data.Print.IPrinterRef TryGetDocumentPrinter([CanBeNull] Data.Organization.Sections.IRestaurantSection section = null, bool checkIsConfigured = false);

        [CanBeNull]
        Data.Print.IPrinterRef TryGetStickerPrinter([CanBeNull] Data.Organization.Sections.IRestaurantSection section = null, bool checkIsConfigured = false);

        /// <summary>
        /// Unlike the bill, document and sticker lookups, it takes no section.
        /// </summary>
        [CanBeNull]
        Data.Print.IPrinterRef TryGetReceiptChequePrinter(bool checkIsConfigured = false);

        /// <summary>
        /// The only printer lookup annotated non-null.
        /// </summary>
        [NotNull]
        Data.Print.IPrinterRef GetReportPrinter();

        /// <summary>
        /// Takes a printer from the lookups above and reports its outcome as a bool.
        /// </summary>
        bool Print([NotNull] Data.Print.IPrinterRef printer, [NotNull] Data.Print.Document document);

        /// <summary>
        /// Its XElement result has the type PrintReceiptCheque accepts as cheque markup; the return
        /// value itself carries no nullability annotation.
        /// </summary>
        System.Xml.Linq.XElement GetReceiptMarkup([NotNull] Data.Device.Tasks.ChequeTask chequeTask, [NotNull] Data.Device.CashRegisterChequeExtensions chequeExtensions, [NotNull] Data.Device.ICashRegister cashRegister);

        /// <summary>
        /// Identifies the cash register by id rather than by ICashRegister; GetCashRegisters and
        /// the cash register lookups give objects to read ids from.
        /// </summary>
        void PrintReceiptCheque(Guid cashRegisterId, [NotNull] System.Xml.Linq.XElement chequeMarkup);

        /// <summary>
        /// Request and response are raw byte arrays, so the registering callback and every caller
        /// of CallExternalOperation must agree on the encoding themselves.
        /// </summary>
        [NotNull]
        IDisposable RegisterExternalOperation([NotNull] string serviceName, [NotNull] string operationName, [NotNull] RemotingHelpers.RemotableFunc<byte[], byte[]> callback);

        /// <summary>
        /// Addressed by the same service and operation name strings used at registration.
        /// </summary>
        [NotNull]
        byte[] CallExternalOperation([NotNull] string serviceName, [NotNull] string operationName, [NotNull] byte[] request);

        /// <summary>
        /// Returns a read-only dictionary from string keys to read-only lists of strings.
        /// </summary>
        [NotNull]
        System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IReadOnlyList<string>> GetExternalOperations();

        [NotNull]
        Data.Organization.ITransportSettings GetTransportSettings();

        /// <summary>
        /// The remotable action receives an IOperationService, so the continuous work runs against
        /// this same service surface.
        /// </summary>
        void ExecuteContinuousOperation([NotNull] RemotingHelpers.RemotableAction<IOperationService> continuousOperation);

        /// <summary>
        /// Returns points of sale for any given terminals group, while GetHostTerminalPointsOfSale
        /// covers only the host terminal.
        /// </summary>
        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Organization.IPointOfSale> GetTerminalsGroupPointsOfSale([NotNull] Data.Organization.ITerminalsGroup terminalsGroup);

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Organization.ITerminalsGroup> GetTerminalsGroups();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Organization.Sections.IRestaurantSection> GetTerminalsGroupRestaurantSections([NotNull] Data.Organization.ITerminalsGroup terminalsGroup);

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Security.IUser> GetUsers();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Organization.Sections.ITable> GetTables();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Organization.Sections.ISectionSchema> GetSectionSchemas();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Organization.IConception> GetConceptions();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Organization.IOrderType> GetOrderTypes();

        /// <summary>
        /// Carries no nullability annotation, unlike the other list getters, so callers get no
        /// analyzer contract about a null result.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<Data.Organization.IOrderType> GetDeletedOrderTypes();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IProductGroup> GetProductGroups();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IProductCategory> GetProductCategories();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IProductScale> GetProductScales();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IProductSize> GetProductSizes();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.ICompoundItemTemplate> GetCompoundItemTemplates();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Orders.IDeliveryOrder> GetDeliveryOrders();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Orders.IPriceCategory> GetPriceCategories();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Orders.IDiscountType> GetDiscountTypes();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Orders.IDiscountCard> GetDiscountCards();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Kitchen.IKitchenOrder> GetKitchenOrders();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.ProductStocks.IProductStocksList> GetProductStocksLists();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Brd.IDeliveryCancelCause> GetDeliveryCancelCauses();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Brd.IReserve> GetReserves();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Brd.IRegion> GetRegions();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Brd.ICity> GetCities();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Brd.IMarketingSource> GetMarketingSources();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Brd.ISurveyItem> GetSurveyItems();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Payments.IPaymentType> GetPaymentTypes();

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Device.ICashRegister> GetCashRegisters();

        /// <summary>
        /// From here each entity type has a TryGet form that may return null and a Get form
        /// annotated non-null, both keyed by Guid.
        /// </summary>
        [CanBeNull]
        Data.Security.IUser TryGetUserById(Guid id);

        [NotNull]
        Data.Security.IUser GetUserById(Guid id);

        [CanBeNull]
        Data.Organization.Sections.ITable TryGetTableById(Guid id);

        [NotNull]
        Data.Organization.Sections.ITable GetTableById(Guid id);

        [CanBeNull]
        Data.Organization.Sections.ISectionSchema TryGetSectionSchemaById(Guid id);

        [NotNull]
        Data.Organization.Sections.ISectionSchema GetSectionSchemaById(Guid id);

        [CanBeNull]
        Data.Organization.IConception TryGetConceptionById(Guid id);

        [NotNull]
        Data.Organization.IConception GetConceptionById(Guid id);

        [CanBeNull]
        Data.Organization.IPointOfSale TryGetPointOfSaleById(Guid id);

        [NotNull]
        Data.Organization.IPointOfSale GetPointOfSaleById(Guid id);

        [CanBeNull]
        Data.Organization.IOrderType TryGetOrderTypeById(Guid id);

        [NotNull]
        Data.Organization.IOrderType GetOrderTypeById(Guid id);

        [CanBeNull]
        Data.Assortment.IProduct TryGetProductById(Guid id);

        [NotNull]
        Data.Assortment.IProduct GetProductById(Guid id);

        [CanBeNull]
        Data.Assortment.IProductGroup TryGetProductGroupById(Guid id);

        [NotNull]
        Data.Assortment.IProductGroup GetProductGroupById(Guid id);

        [CanBeNull]
        Data.Assortment.IProductCategory TryGetProductCategoryById(Guid id);

        [NotNull]
        Data.Assortment.IProductCategory GetProductCategoryById(Guid id);

        [CanBeNull]
        Data.Assortment.IProductScale TryGetProductScaleById(Guid id);

        [NotNull]
        Data.Assortment.IProductScale GetProductScaleById(Guid id);

        [CanBeNull]
        Data.Assortment.IProductSize TryGetProductSizeById(Guid id);

        [NotNull]
        Data.Assortment.IProductSize GetProductSizeById(Guid id);

        [CanBeNull]
        Data.Assortment.ICompoundItemTemplate TryGetCompoundItemTemplateById(Guid id);

        [NotNull]
        Data.Assortment.ICompoundItemTemplate GetCompoundItemTemplateById(Guid id);

        [CanBeNull]
        Data.Orders.IRemovalType TryGetRemovalTypeById(Guid id);

        [NotNull]
        Data.Orders.IRemovalType GetRemovalTypeById(Guid id);

        /// <summary>
        /// Delivery orders have their own lookup pair beside the general order lookup.
        /// </summary>
        [CanBeNull]
        Data.Orders.IDeliveryOrder TryGetDeliveryOrderById(Guid id);

        [NotNull]
        Data.Orders.IDeliveryOrder GetDeliveryOrderById(Guid id);

        [CanBeNull]
        Data.Orders.IPriceCategory TryGetPriceCategoryById(Guid id);

        [NotNull]
        Data.Orders.IPriceCategory GetPriceCategoryById(Guid id);

        [CanBeNull]
        Data.Orders.IDiscountType TryGetDiscountTypeById(Guid id);

        [NotNull]
        Data.Orders.IDiscountType GetDiscountTypeById(Guid id);

        [CanBeNull]
        Data.Orders.IDiscountCard TryGetDiscountCardById(Guid id);

        [NotNull]
        Data.Orders.IDiscountCard GetDiscountCardById(Guid id);

        [CanBeNull]
        Data.Kitchen.IKitchenOrder TryGetKitchenOrderById(Guid id);

        [NotNull]
        Data.Kitchen.IKitchenOrder GetKitchenOrderById(Guid id);

        [CanBeNull]
        Data.ProductStocks.IProductStocksList TryGetProductStocksListById(Guid id);

        [NotNull]
        Data.ProductStocks.IProductStocksList GetProductStocksListById(Guid id);

        [CanBeNull]
        Data.Brd.IDeliveryCancelCause TryGetDeliveryCancelCauseById(Guid id);

        [NotNull]
        Data.Brd.IDeliveryCancelCause GetDeliveryCancelCauseById(Guid id);

        [CanBeNull]
        Data.Brd.IReserve TryGetReserveById(Guid id);

        [NotNull]
        Data.Brd.IReserve GetReserveById(Guid id);

        [CanBeNull]
        Data.Brd.IRegion TryGetRegionById(Guid id);

        [NotNull]
        Data.Brd.IRegion GetRegionById(Guid id);

        [CanBeNull]
        Data.Brd.ICity TryGetCityById(Guid id);

        [NotNull]
        Data.Brd.ICity GetCityById(Guid id);

        [CanBeNull]
        Data.Brd.IStreet TryGetStreetById(Guid id);

        [NotNull]
        Data.Brd.IStreet GetStreetById(Guid id);

        /// <summary>
        /// The id-based client lookup; TryGetClientByPhone and SearchClients reach clients by phone
        /// or text instead.
        /// </summary>
        [CanBeNull]
        Data.Brd.IClient TryGetClientById(Guid id);

        [NotNull]
        Data.Brd.IClient GetClientById(Guid id);

        [CanBeNull]
        Data.Brd.IMarketingSource TryGetMarketingSourceById(Guid id);

        [NotNull]
        Data.Brd.IMarketingSource GetMarketingSourceById(Guid id);

        [CanBeNull]
        Data.Brd.ISurveyItem TryGetSurveyItemById(Guid id);

        [NotNull]
        Data.Brd.ISurveyItem GetSurveyItemById(Guid id);

        [CanBeNull]
        Data.Payments.IPaymentType TryGetPaymentTypeById(Guid id);

        [NotNull]
        Data.Payments.IPaymentType GetPaymentTypeById(Guid id);

        [CanBeNull]
        Data.Device.ICashRegister TryGetCashRegisterById(Guid id);

        [NotNull]
        Data.Device.ICashRegister GetCashRegisterById(Guid id);

        /// <summary>
        /// The restaurant section parameter carries no annotation; the TryGet form below may return
        /// null for a section.
        /// </summary>
        [NotNull]
        Data.Organization.Sections.ISectionSchema GetSectionSchemaByRestaurantSection(Data.Organization.Sections.IRestaurantSection restaurantSection);

        [CanBeNull]
        Data.Organization.Sections.ISectionSchema TryGetSectionSchemaByRestaurantSection(Data.Organization.Sections.IRestaurantSection restaurantSection);

        /// <summary>
        /// Product relationship lookups follow the same pairing; for the TryGet list forms, null
        /// and an empty list are separate outcomes that callers must both handle.
        /// </summary>
        [NotNull]
        Data.Assortment.IProductGroup GetParentByProduct(Data.Assortment.IProduct product);

        [CanBeNull]
        Data.Assortment.IProductGroup TryGetParentByProduct(Data.Assortment.IProduct product);

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.ISimpleModifier> GetSimpleModifiersByProduct(Data.Assortment.IProduct product);

        [CanBeNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.ISimpleModifier> TryGetSimpleModifiersByProduct(Data.Assortment.IProduct product);

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IGroupModifier> GetGroupModifiersByProduct(Data.Assortment.IProduct product);

        [CanBeNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IGroupModifier> TryGetGroupModifiersByProduct(Data.Assortment.IProduct product);

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Organization.Sections.IRestaurantSection> GetIncludedInMenuSectionsByProduct(Data.Assortment.IProduct product);

        [CanBeNull]
        System.Collections.Generic.IReadOnlyList<Data.Organization.Sections.IRestaurantSection> TryGetIncludedInMenuSectionsByProduct(Data.Assortment.IProduct product);

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IProductSize> GetDisabledSizesByProduct(Data.Assortment.IProduct product);

        [CanBeNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IProductSize> TryGetDisabledSizesByProduct(Data.Assortment.IProduct product);

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.ITemplatedModifierParams> GetTemplatedModifiersParamsByProduct(Data.Assortment.IProduct product);

        [CanBeNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.ITemplatedModifierParams> TryGetTemplatedModifiersParamsByProduct(Data.Assortment.IProduct product);

        /// <summary>
        /// Together with the child lookups below, walks the product group tree in both directions,
        /// one level per call.
        /// </summary>
        [NotNull]
        Data.Assortment.IProductGroup GetParentByProductGroup(Data.Assortment.IProductGroup productGroup);

        [CanBeNull]
        Data.Assortment.IProductGroup TryGetParentByProductGroup(Data.Assortment.IProductGroup productGroup);

        /// <summary>
        /// Returns the products directly under a group, while the next pair returns the child
        /// groups.
        /// </summary>
        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IProduct> GetChildProductsByProductGroup(Data.Assortment.IProductGroup productGroup);

        [CanBeNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IProduct> TryGetChildProductsByProductGroup(Data.Assortment.IProductGroup productGroup);

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IProductGroup> GetChildGroupsByProductGroup(Data.Assortment.IProductGroup productGroup);

        [CanBeNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IProductGroup> TryGetChildGroupsByProductGroup(Data.Assortment.IProductGroup productGroup);

        /// <summary>
        /// Compound item template modifiers come in four pairs, split into common and splittable
        /// sets for both simple and group modifiers.
        /// </summary>
        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.ISimpleModifier> GetCommonSimpleModifiersByCompoundItemTemplate(Data.Assortment.ICompoundItemTemplate compoundItemTemplate);

        [CanBeNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.ISimpleModifier> TryGetCommonSimpleModifiersByCompoundItemTemplate(Data.Assortment.ICompoundItemTemplate compoundItemTemplate);

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IGroupModifier> GetCommonGroupModifiersByCompoundItemTemplate(Data.Assortment.ICompoundItemTemplate compoundItemTemplate);

        [CanBeNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IGroupModifier> TryGetCommonGroupModifiersByCompoundItemTemplate(Data.Assortment.ICompoundItemTemplate compoundItemTemplate);

        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.ISimpleModifier> GetSplittableSimpleModifiersByCompoundItemTemplate(Data.Assortment.ICompoundItemTemplate compoundItemTemplate);

        [CanBeNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.ISimpleModifier> TryGetSplittableSimpleModifiersByCompoundItemTemplate(Data.Assortment.ICompoundItemTemplate compoundItemTemplate);

        /// <summary>
        /// The last Get and TryGet pair, returning the splittable group modifiers of a compound
        /// item template.
        /// </summary>
        [NotNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IGroupModifier> GetSplittableGroupModifiersByCompoundItemTemplate(Data.Assortment.ICompoundItemTemplate compoundItemTemplate);

        [CanBeNull]
        System.Collections.Generic.IReadOnlyList<Data.Assortment.IGroupModifier> TryGetSplittableGroupModifiersByCompoundItemTemplate(Data.Assortment.ICompoundItemTemplate compoundItemTemplate);
    }
}
