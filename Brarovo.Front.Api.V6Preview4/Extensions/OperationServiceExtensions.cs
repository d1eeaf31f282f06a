/*
 * Offers IOperationService extension methods that each carry out one change end to end: open an
 * edit session, record the change on it, submit it with the given credentials and, where the
 * change creates something, use the value SubmitChanges returns to turn the session's stub into
 * the resulting entity. No session is shared between calls, so each wrapper is a separate
 * submission. A second group moves typed requests and responses of external operations as byte
 * arrays through BinaryFormatter, whose default binder accepts only the expected type and the
 * types reachable from it through fields, element types and generic arguments. A third group wraps
 * a delegate as a continuous operation and can carry the delegate's return value back out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;
using Brarovo.Front.Api.V6Preview4.Data.Brd;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Organization;
using Brarovo.Front.Api.V6Preview4.Data.Payments;
using Brarovo.Front.Api.V6Preview4.Data.Security;
using Brarovo.Front.Api.V6Preview4.Data.Organization.Sections;
using Brarovo.Front.Api.V6Preview4.Editors;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;
using Brarovo.Front.Api.V6Preview4.RemotingHelpers;

namespace Brarovo.Front.Api.V6Preview4.Extensions
{
    /// <summary>
    /// The class declares no static fields, so nothing is shared between calls at this level;
    /// whatever ordering or threading rules exist belong to the service and its edit sessions.
    /// </summary>
    [PublicAPI]
    public static class OperationServiceExtensions
    {
        #region Backward compatibility

        #region Reserves

        /// <summary>
        /// Only this method and the other members inside the backward-compatibility region check
        /// operationService explicitly, so a null service surfaces here as ArgumentNullException
        /// naming the parameter, before any session is opened.
        /// </summary>
        [NotNull, PublicAPI]
        public static IReserve CreateReserve([NotNull] this IOperationService operationService, DateTime estimatedStartTime,
            [NotNull] IClient client, [NotNull] ITable table, [NotNull] ICredentials credentials)
        {
            if (operationService == null)
                throw new ArgumentNullException(nameof(operationService));

            var editSession = operationService.CreateEditSession();

            // The session returns a stub for the reserve that does not yet exist on the service
            // side; the stub and the session must go to the same submission so that Get below can
            // resolve it.
            var reserve = editSession.CreateReserve(estimatedStartTime, client, table);
            // Get turns the stub into the reserve produced by this submission, so the caller
            // receives the created IReserve rather than the stub; with a single table the reserve
            // is tied to exactly that one table.
            return operationService.SubmitChanges(credentials, editSession).Get(reserve);
        }


        /// <summary>
        /// Follows the same steps as the single-table CreateReserve above, but records the entry
        /// through the session's CreateBanquet; the result is still typed as IReserve, so callers
        /// tell a banquet from a reserve through the returned object, not through this return type.
        /// </summary>
        [NotNull, PublicAPI]
        public static IReserve CreateBanquet([NotNull] this IOperationService operationService, DateTime estimatedStartTime,
            [NotNull] IClient client, [NotNull] ITable table, [NotNull] ICredentials credentials)
        {
            if (operationService == null)
                throw new ArgumentNullException(nameof(operationService));

            var editSession = operationService.CreateEditSession();

            // The stub is resolved with the result of the submission in the next line; if
            // SubmitChanges throws, no reserve is returned and the stub is lost with the session.
            var reserve = editSession.CreateBanquet(estimatedStartTime, client, table);
            return operationService.SubmitChanges(credentials, editSession).Get(reserve);
        }


        /// <summary>
        /// Changes single table in reserve.
        /// </summary>
        [PublicAPI]
        public static void ChangeReserveTable([NotNull] this IOperationService operationService,
            [NotNull] ITable table, [NotNull] IReserve reserve, [NotNull] ICredentials credentials)
        {
            // The explicit check keeps the failure for a null service at this line instead of the
            // later CreateEditSession call.
            if (operationService == null)
                throw new ArgumentNullException(nameof(operationService));

            var editSession = operationService.CreateEditSession();
            // Arguments go to the session as table first, then reserve; the plural
            // ChangeReserveTables further down takes a list in the same position.
            editSession.ChangeReserveTable(table, reserve);

            // The submission result is ignored because no new entity has to be resolved; only the
            // credentials decide whether the change is accepted.
            operationService.SubmitChanges(credentials, editSession);
        }

        #endregion

        #region External operations

        /// <summary>
        /// Adapts a typed callback into the byte-array function the service registers under
        /// serviceName and operationName. The optional binder and surrogateSelector are captured by
        /// the lambda and reused for every incoming call, so one binder instance supplied by the
        /// caller is shared by all calls, while the default binder is created afresh per call.
        /// </summary>
        [NotNull]
        public static IDisposable RegisterExternalOperation<TRequest, TResponse>(
            [NotNull] this IOperationService operationService,
            [NotNull] string serviceName,
            [NotNull] string operationName,
            [NotNull] Func<TRequest, TResponse> callback,
            SerializationBinder binder = null,
            ISurrogateSelector surrogateSelector = null)
        {
            // Checked before the lambda is built, so a null service fails before any adapter
            // exists.
            if (operationService == null)
                throw new ArgumentNullException(nameof(operationService));

            // bytes -> formatter.Deserialize -> TRequest -> callback -> TResponse -> formatter.Serialize -> bytes
            RemotableFunc<byte[], byte[]> remotableFunc = new RemotableFunc<byte[], byte[]>(rawRequest =>
            {
                // A new formatter is built on every invocation inside the lambda, so concurrent
                // requests never share one. Without a caller binder, ExpectedTypesBinder is built
                // around TRequest: a payload holding any type outside the set reachable from
                // TRequest fails with SerializationException before the callback is reached. The
                // CrossProcess context is what ISerializable constructors and surrogates receive
                // while the graph is read or written.
                BinaryFormatter binaryFormatter = new BinaryFormatter(surrogateSelector, new StreamingContext(StreamingContextStates.CrossProcess))
                {
                    Binder = binder ?? new ExpectedTypesBinder(typeof(TRequest))
                };
                // The cast after Deserialize throws InvalidCastException when the graph's root is
                // another type the binder accepted, for example when TRequest has a string field
                // and the payload's root is just a string.
                TRequest request;
                using (MemoryStream memoryStream = new MemoryStream(rawRequest))
                {
                    request = (TRequest)binaryFormatter.Deserialize(memoryStream);
                }
                // The callback runs on the deserialized request; any exception it throws is not
                // caught here and leaves the lambda, so no response bytes are produced for that
                // call.
                TResponse response = callback(request);
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // The response is written by the same formatter that read the request; its
                    // binder plays no part in writing, so TResponse does not need to be in the set
                    // built for TRequest.
                    binaryFormatter.Serialize(memoryStream, response);
                    // ToArray copies exactly the bytes written, independent of the stream's buffer
                    // capacity.
                    return memoryStream.ToArray();
                }
            });

            // The registration result from the service and remotableFunc are wrapped together, so
            // the caller keeps both alive through the single IDisposable returned here.
            return new NotificationServiceExtensions.DisposableSubscription(
                operationService.RegisterExternalOperation(serviceName, operationName, remotableFunc),
                remotableFunc
            );
        }

        /// <summary>
        /// Client counterpart of RegisterExternalOperation: the request travels as BinaryFormatter
        /// bytes and the reply is decoded as TResponse. The default binder is built around
        /// TResponse, since the only deserialization in this method is of the reply; the request
        /// type needs no entry because the binder is not consulted while writing.
        /// </summary>
        [NotNull]
        public static TResponse CallExternalOperation<TRequest, TResponse>(
            [NotNull] this IOperationService operationService,
            [NotNull] string serviceName,
            [NotNull] string operationName,
            [NotNull] TRequest request,
            SerializationBinder binder = null,
            ISurrogateSelector surrogateSelector = null)
        {
            if (operationService == null)
                throw new ArgumentNullException(nameof(operationService));

            // One formatter serves both directions; when no binder is given, ExpectedTypesBinder
            // only overrides BindToType, which the formatter consults while reading, so it
            // constrains the decoded reply alone.
            BinaryFormatter binaryFormatter = new BinaryFormatter(surrogateSelector, new StreamingContext(StreamingContextStates.CrossProcess))
            {
                Binder = binder ?? new ExpectedTypesBinder(typeof(TResponse))
            };

            byte[] rawRequest;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // Serialization happens before the service is called, so a request whose type is
                // not marked serializable fails here with SerializationException and nothing is
                // sent.
                binaryFormatter.Serialize(memoryStream, request);
                rawRequest = memoryStream.ToArray();
            }

            // From this method's view the call is synchronous: the raw reply arrives as the return
            // value and is decoded right after.
            byte[] rawResponse = operationService.CallExternalOperation(serviceName, operationName, rawRequest);
            using (MemoryStream memoryStream = new MemoryStream(rawResponse))
            {
                // The cast throws InvalidCastException if the reply's root is another type the
                // binder allowed; a root type outside the set fails earlier with
                // SerializationException from BindToType.
                return (TResponse)binaryFormatter.Deserialize(memoryStream);
            }
        }

        /// <summary>
        /// Допускает при десериализации только ожидаемый тип и типы его полей (элементов массивов, аргументов обобщений).
        /// </summary>
        private sealed class ExpectedTypesBinder : SerializationBinder
        {
            /// <summary>
            /// Holds every Type that BindToType may return; it is filled only while the constructor
            /// runs and is only read afterwards.
            /// </summary>
            private readonly HashSet<Type> types = new HashSet<Type>();

            /// <summary>
            /// Seeds the walk with the single expected type; every other entry arrives through the
            /// recursion in Add.
            /// </summary>
            public ExpectedTypesBinder(Type expectedType)
            {
                Add(expectedType);
            }

            /// <summary>
            /// Recursion ends on null (no element type) and on any type already in the set, because
            /// HashSet.Add returns false for duplicates; that also stops cycles, e.g. a node class
            /// with a field of its own type is visited once. Example: for a class Order with fields
            /// List&lt;string&gt; Lines and int[] Ids, the set receives Order, List&lt;string&gt;,
            /// string, int[] and int, plus the types of fields that those types declare in turn.
            /// </summary>
            private void Add(Type type)
            {
                if (type == null || !types.Add(type))
                    return;
                // GetElementType is non-null for arrays, pointers and by-ref types; for int[] it
                // yields int, for anything else it yields null and the recursive call returns at
                // once.
                Add(type.GetElementType());
                // For a constructed generic such as Dictionary<string, int>, both string and int
                // enter the set, so values stored through the container can bind.
                foreach (var argument in type.GetGenericArguments())
                    Add(argument);
                // The loop walks up the base chain because DeclaredOnly with NonPublic reports a
                // private field only on the class declaring it; the base classes themselves are
                // not added, only the types of their fields. Only a field's declared type is
                // added, so a field typed object or as an interface admits just that type, and a
                // value of some other concrete type in it fails to bind. Fields marked
                // NonSerialized are skipped, as the formatter never writes them.
                for (var declaring = type; declaring != null; declaring = declaring.BaseType)
                    foreach (var field in declaring.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!field.IsNotSerialized)
                            Add(field.FieldType);
            }

            /// <summary>
            /// Matches on FullName alone; assemblyName appears only in the exception text, so a
            /// type with the same full name from any assembly binds to the entry in the set. No
            /// match throws SerializationException, which aborts the whole Deserialize call.
            /// FirstOrDefault scans the set linearly for each type record the formatter reads.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                return types.FirstOrDefault(type => type.FullName == typeName)
                    ?? throw new SerializationException($"Type {typeName} from {assemblyName} is not expected.");
            }
        }

        #endregion

        #region Continuous operation

        /// <summary>
        /// Wraps the delegate as a RemotableAction and passes it to the service's own
        /// ExecuteContinuousOperation; the delegate receives an IOperationService as its argument
        /// when it runs.
        /// </summary>
        public static void ExecuteContinuousOperation([NotNull] this IOperationService operationService, [NotNull] Action<IOperationService> continuousOperation)
        {
            if (operationService == null)
                throw new ArgumentNullException(nameof(operationService));

            var action = new RemotableAction<IOperationService>(continuousOperation);
            // The argument is a RemotableAction rather than an Action, so this call binds to the
            // service's member and not back to this extension.
            operationService.ExecuteContinuousOperation(action);
        }

        /// <summary>
        /// Builds on the overload above: the lambda stores the delegate's return value in the
        /// captured local result, which is read after the call returns. The value only reaches the
        /// caller if the action has run by the time ExecuteContinuousOperation returns; if it never
        /// runs, default(T) comes back, e.g. 0 for int or null for a reference type.
        /// </summary>
        public static T ExecuteContinuousOperation<T>([NotNull] this IOperationService operationService, [NotNull] Func<IOperationService, T> continuousOperation)
        {
            if (operationService == null)
                throw new ArgumentNullException(nameof(operationService));

            T result = default(T);

            // The lambda is an Action<IOperationService>, which selects the non-generic extension
            // above, where it is wrapped in a RemotableAction.
            operationService
                .ExecuteContinuousOperation(
                    ops =>
                    {
                        result = continuousOperation(ops);
                    });

            return result;
        }

        #endregion
        #endregion

        /// <summary>
        /// From here on the wrappers do no explicit null check on operationService; a null service
        /// fails at CreateEditSession with NullReferenceException instead of ArgumentNullException.
        /// The hash may be null and is passed to the session unchanged.
        /// </summary>
        public static void ChangeDeliveryLastVerifiedRestrictionsHash(
            [NotNull] this IOperationService operationService, 
            [CanBeNull] string lastVerifiedDeliveryRestrictionsHash, [NotNull] IDeliveryOrder order,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeDeliveryLastVerifiedRestrictionsHash(lastVerifiedDeliveryRestrictionsHash, order);
            operationService.SubmitChanges(credentials, editSession);
        }
        
        /// <summary>
        /// Takes the new type first and the order second, the same order the session call uses; the
        /// submission result is discarded as nothing new is created.
        /// </summary>
        public static void SetOrderType(
            [NotNull] this IOperationService operationService, 
            [NotNull] IOrderType type, [NotNull] IOrder order,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.SetOrderType(type, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        #region Orders
        /// <summary>
        /// pricingTime is nullable and is forwarded as is, so a null value reaches the session
        /// unchanged rather than being replaced here.
        /// </summary>
        public static void ChangeOrderPricingTime(
            [NotNull] this IOperationService operationService,
            DateTime? pricingTime, 
            [NotNull] IOrder order,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeOrderPricingTime(pricingTime, order);
            operationService.SubmitChanges( credentials, editSession);
        }
        
        /// <summary>
        /// The coupon string is passed through without trimming or validation; any rule about its
        /// format belongs to the session or the service.
        /// </summary>
        public static void ChangeOrderBraratroCard5Coupon(
            [NotNull] this IOperationService operationService,
            [NotNull] string braratroCard5Coupon, 
            [NotNull] IOrder order,           
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeOrderBraratroCard5Coupon(braratroCard5Coupon, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        #endregion
        #region Order Guest
        /// <summary>
        /// name may be null and is passed through; the guest is resolved from the submission
        /// result, so the caller gets the guest entity the submission yields, not the session stub.
        /// </summary>
        [NotNull]
        public static IOrderGuestItem AddOrderGuest([NotNull] this IOperationService operationService,
            [CanBeNull] string name,
            [NotNull] IOrder order,
             [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            var orderGuestItemStub = editSession.AddOrderGuest(name, order);
            return operationService.SubmitChanges(credentials, editSession).Get(orderGuestItemStub);
        }

        /// <summary>
        /// Same as the overload above, except the caller chooses the new guest's Guid instead of
        /// leaving the identifier to the session's AddOrderGuest(name, order).
        /// </summary>
        [NotNull]
        public static IOrderGuestItem AddOrderGuest([NotNull] this IOperationService operationService,
            Guid id,
            [CanBeNull] string name,
            [NotNull] IOrder order,
             [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            var orderGuestItemStub = editSession.AddOrderGuest(id, name, order);
            return operationService.SubmitChanges(credentials, editSession).Get(orderGuestItemStub);
        }
        
        /// <summary>
        /// The count is an int forwarded without a range check here, so zero or negative values
        /// reach the session unchanged.
        /// </summary>
        public static void ChangeEstimatedOrderGuestsCount(
            [NotNull] this IOperationService operationService,
            int estimatedGuestsCount,
            [NotNull] IOrder order,         
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeEstimatedOrderGuestsCount(estimatedGuestsCount, order);
            operationService.SubmitChanges(credentials, editSession);
        }
        #endregion

        #region Order Item        
        /// <summary>
        /// amount is a decimal, while modifier amounts below are int. course defaults to
        /// OrderItemCourse.First and predefinedPrice defaults to null; both are forwarded in the
        /// session's own parameter order, which puts size before course and price. size may be
        /// null.
        /// </summary>
        [NotNull]
        public static IOrderProductItem AddOrderProductItem(
            [NotNull] this IOperationService operationService,
            decimal amount,
            [NotNull] IProduct product,
            [NotNull] IOrder order,
            [NotNull] IOrderGuestItem guest,
            [CanBeNull] IProductSize size,            
            [NotNull] ICredentials credentials,
            [NotNull] OrderItemCourse course = OrderItemCourse.First,
            decimal? predefinedPrice = default(decimal?))
        {
            var editSession = operationService.CreateEditSession();
            var orderProductItemStub = editSession.AddOrderProductItem(amount, product, order, guest, size, course, predefinedPrice);
            return operationService.SubmitChanges(credentials, editSession).Get(orderProductItemStub);            
        }

        /// <summary>
        /// Identical to the overload above apart from the caller-chosen Guid, which is passed to
        /// the session as its first argument.
        /// </summary>
        [NotNull]
        public static IOrderProductItem AddOrderProductItem(
            [NotNull] this IOperationService operationService,
            Guid id,
            decimal amount,
            [NotNull] IProduct product,
            [NotNull] IOrder order,
            [NotNull] IOrderGuestItem guest,
            [CanBeNull] IProductSize size,            
            [NotNull] ICredentials credentials,
            [NotNull] OrderItemCourse course = OrderItemCourse.First,
            decimal? predefinedPrice = default(decimal?))
        {
            var editSession = operationService.CreateEditSession();
            var orderProductItemStub = editSession.AddOrderProductItem(id, amount, product, order, guest, size, course, predefinedPrice);
            return operationService.SubmitChanges(credentials, editSession).Get(orderProductItemStub);            
        }
        #endregion

        #region OrderModifierItem
        /// <summary>
        /// Modifiers come in six overloads: the parent is an IOrderProductItem, IOrderCompoundItem
        /// or IOrderCompoundItemComponent, each with and without a caller-chosen Guid. Overload
        /// resolution picks the session call by the static type of the parent argument. parentGroup
        /// may be null; amount is an int here.
        /// </summary>
        [NotNull]
        public static IOrderModifierItem AddOrderModifierItem(
            [NotNull] this IOperationService operationService,
            int amount,
            [NotNull] IProduct modifier,
            [CanBeNull] IProductGroup parentGroup,
            [NotNull] IOrder order, [NotNull] IOrderProductItem productItem,
            [NotNull] ICredentials credentials,
            decimal? predefinedPrice = default(decimal?))
        {
            var editSession = operationService.CreateEditSession();
            var orderModifierItemStub = editSession.AddOrderModifierItem(amount, modifier, parentGroup, order, productItem, 
                predefinedPrice);
            return operationService.SubmitChanges(credentials, editSession).Get(orderModifierItemStub);
        }

        /// <summary>
        /// Attaches the modifier to a compound item rather than a product item; otherwise the same
        /// flow as the overload above.
        /// </summary>
        [NotNull]
        public static IOrderModifierItem AddOrderModifierItem(
            [NotNull] this IOperationService operationService,
            int amount,
            [NotNull] IProduct modifier,
            [CanBeNull] IProductGroup parentGroup,
            [NotNull] IOrder order, [NotNull] IOrderCompoundItem compoundItem,
            [NotNull] ICredentials credentials,
            decimal? predefinedPrice = default(decimal?))
        {
            var editSession = operationService.CreateEditSession();
            var orderModifierItemStub = editSession.AddOrderModifierItem(amount, modifier, parentGroup, order, compoundItem,
                predefinedPrice);
            return operationService.SubmitChanges(credentials, editSession).Get(orderModifierItemStub);
        }

        /// <summary>
        /// Attaches the modifier to one component of a compound item; the component, not the
        /// compound item, is what the session receives as the parent.
        /// </summary>
        [NotNull]
        public static IOrderModifierItem AddOrderModifierItem(
            [NotNull] this IOperationService operationService,
            int amount,
            [NotNull] IProduct modifier,
            [CanBeNull] IProductGroup parentGroup,
            [NotNull] IOrder order, [NotNull] IOrderCompoundItemComponent component,
            [NotNull] ICredentials credentials,
            decimal? predefinedPrice = default(decimal?))
        {
            var editSession = operationService.CreateEditSession();
            var orderModifierItemStub = editSession.AddOrderModifierItem(amount, modifier, parentGroup, order, component,
                predefinedPrice);
            return operationService.SubmitChanges(credentials, editSession).Get(orderModifierItemStub);
        }

        /// <summary>
        /// Product-item parent with a caller-chosen Guid, which the session receives as its first
        /// argument ahead of amount.
        /// </summary>
        [NotNull]
        public static IOrderModifierItem AddOrderModifierItem(
            [NotNull] this IOperationService operationService,
            Guid id,
            int amount,
            [NotNull] IProduct modifier,
            [CanBeNull] IProductGroup parentGroup,
            [NotNull] IOrder order, [NotNull] IOrderProductItem productItem,
            [NotNull] ICredentials credentials,
            decimal? predefinedPrice = default(decimal?))
        {
            var editSession = operationService.CreateEditSession();
            var orderModifierItemStub = editSession.AddOrderModifierItem(id, amount, modifier, parentGroup, order, productItem,
                predefinedPrice);
            return operationService.SubmitChanges(credentials, editSession).Get(orderModifierItemStub);
        }

        /// <summary>
        /// Compound-item parent with a caller-chosen Guid.
        /// </summary>
        [NotNull]
        public static IOrderModifierItem AddOrderModifierItem(
            [NotNull] this IOperationService operationService,
            Guid id,
            int amount,
            [NotNull] IProduct modifier,
            [CanBeNull] IProductGroup parentGroup,
            [NotNull] IOrder order, [NotNull] IOrderCompoundItem compoundItem,
            [NotNull] ICredentials credentials,
            decimal? predefinedPrice = default(decimal?))
        {
            var editSession = operationService.CreateEditSession();
            var orderModifierItemStub = editSession.AddOrderModifierItem(id, amount, modifier, parentGroup, order, compoundItem,
                predefinedPrice);
            return operationService.SubmitChanges(credentials, editSession).Get(orderModifierItemStub);
        }

        /// <summary>
        /// Component parent with a caller-chosen Guid.
        /// </summary>
        [NotNull]
        public static IOrderModifierItem AddOrderModifierItem(
            [NotNull] this IOperationService operationService,
            Guid id,
            int amount,
            [NotNull] IProduct modifier,
            [CanBeNull] IProductGroup parentGroup,
            [NotNull] IOrder order, [NotNull] IOrderCompoundItemComponent component,
            [NotNull] ICredentials credentials,
            decimal? predefinedPrice = default(decimal?))
        {
            var editSession = operationService.CreateEditSession();
            var orderModifierItemStub = editSession.AddOrderModifierItem(id, amount, modifier, parentGroup, order, component,
                predefinedPrice);
            return operationService.SubmitChanges(credentials, editSession).Get(orderModifierItemStub);
        }
        #endregion

        #region Order Service Item
        /// <summary>
        /// Service items take no amount, size or course, only the service product, the order and
        /// the guest they belong to; the created item is resolved from the submission result.
        /// </summary>
        [NotNull]
        public static IOrderServiceItem AddOrderServiceItem([NotNull] this IOperationService operationService,
            [NotNull] IProduct service,
            [NotNull] IOrder order,
             [NotNull] IOrderGuestItem guest,
             [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            var orderServiceItemStub = editSession.AddOrderServiceItem(service, order, guest);
            return operationService.SubmitChanges(credentials, editSession).Get(orderServiceItemStub);
        }
        #endregion

        #region Order
        /// <summary>
        /// Key and value are both strings passed through unchanged; whether a repeated key replaces
        /// or adds an entry is up to the session.
        /// </summary>
        public static void AddOrderExternalData([NotNull] this IOperationService operationService,
            [NotNull] string key,
            [NotNull] string value,
            [NotNull] IOrder order,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.AddOrderExternalData(key, value, order);
            operationService.SubmitChanges(credentials, editSession);
        }
        #endregion

        #region Order Cooking Item

        /// <summary>
        /// Changes count of cooking item.
        /// </summary>
        public static void ChangeOrderCookingItemAmount([NotNull] this IOperationService operationService, 
            decimal amount,
            [NotNull] IOrderCookingItem cookingItem,
            [NotNull] IOrder order,
            [NotNull] ICredentials credentials )
        {
            // The argument order is amount, cookingItem, order, whereas SplitOrderCookingItem
            // below takes order before cookingItem; the distinct parameter types keep a swap from
            // compiling.
            var editSession = operationService.CreateEditSession();
            editSession.ChangeOrderCookingItemAmount(amount, cookingItem,order);            
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Returns the cooking item produced by the split, resolved from the submission result;
        /// amount is not checked here against the item's current amount.
        /// </summary>
        [NotNull]
        public static IOrderCookingItem SplitOrderCookingItem([NotNull] this IOperationService operationService,
            decimal amount,
            [NotNull] IOrder order,
            [NotNull] IOrderCookingItem cookingItem,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            var orderCookingItemStub = editSession.SplitOrderCookingItem(amount, order, cookingItem);
            return operationService.SubmitChanges(credentials, editSession).Get(orderCookingItemStub);
        }

        /// <summary>
        /// Course, item and order go to the session in that order; no value is returned.
        /// </summary>
        public static void ChangeOrderCookingItemCourse([NotNull] this IOperationService operationService,
            [NotNull] OrderItemCourse course,
            [NotNull] IOrderCookingItem cookingItem,
            [NotNull] IOrder order,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeOrderCookingItemCourse(course, cookingItem, order);            
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Replaces the item's size with the given one; size is marked NotNull here, unlike the
        /// optional size when adding a product item.
        /// </summary>
        public static void ChangeOrderCookingItemSize([NotNull] this IOperationService operationService,
            [NotNull] IProductSize size,
            [NotNull] IOrderCookingItem cookingItem,
            [NotNull] IOrder order,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeOrderCookingItemSize(size, cookingItem, order);            
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Moves an item between guests of the same order; MoveOrderItemToAnotherOrder further down
        /// handles a move across orders.
        /// </summary>
        public static void MoveOrderItemToAnotherGuest([NotNull] this IOperationService operationService,
            [NotNull] IOrderRootItem product,
            [NotNull] IOrderGuestItem destinationGuest,
            [NotNull] IOrder order,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.MoveOrderItemToAnotherGuest(product, destinationGuest, order);            
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Three overloads differ only in the parent type of the modifier, chosen by the static
        /// type of orderItem; amount is an int, as when the modifier was added.
        /// </summary>
        public static void ChangeOrderModifierItemAmount([NotNull] this IOperationService operationService,
            int amount,            
            [NotNull] IOrder order,
            [NotNull] IOrderProductItem orderItem,
            [NotNull] IOrderModifierItem modifier,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeOrderModifierItemAmount(amount, order, orderItem, modifier);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Compound-item parent variant of the amount change.
        /// </summary>
        public static void ChangeOrderModifierItemAmount([NotNull] this IOperationService operationService,
            int amount,            
            [NotNull] IOrder order,
            [NotNull] IOrderCompoundItem orderItem,
            [NotNull] IOrderModifierItem modifier,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeOrderModifierItemAmount(amount, order, orderItem, modifier);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Component parent variant of the amount change.
        /// </summary>
        public static void ChangeOrderModifierItemAmount([NotNull] this IOperationService operationService,
            int amount,            
            [NotNull] IOrder order,
            [NotNull] IOrderCompoundItemComponent compoundComponent,
            [NotNull] IOrderModifierItem modifier,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeOrderModifierItemAmount(amount, order, compoundComponent, modifier);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Marks the item through the session's ServeOrderCookingItem; UnserveOrderCookingItem
        /// below takes the same arguments in the same order.
        /// </summary>
        public static void ServeOrderCookingItem([NotNull] this IOperationService operationService, 
            [NotNull] IOrderCookingItem cookingItem, 
            [NotNull] IOrder order,
            [NotNull] ICredentials credentials )
        {
            var editSession = operationService.CreateEditSession();
            editSession.ServeOrderCookingItem(cookingItem, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Counterpart of ServeOrderCookingItem, with the same arguments.
        /// </summary>
        public static void UnserveOrderCookingItem([NotNull] this IOperationService operationService, 
            [NotNull] IOrderCookingItem cookingItem, 
            [NotNull] IOrder order,
            [NotNull] ICredentials credentials )
        {
            var editSession = operationService.CreateEditSession();
            editSession.UnserveOrderCookingItem(cookingItem, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// ToList with an explicit type argument relies on IEnumerable covariance to treat each
        /// IOrderCookingItem as an IOrderCookingItemStub, building a new list in the same order;
        /// the null-conditional operator passes null through instead of throwing, despite the
        /// NotNull marking.
        /// </summary>
        public static void GroupOrderCookingItems([NotNull] this IOperationService operationService,
            [NotNull] IReadOnlyList<IOrderCookingItem> cookingItems,
            [NotNull] IOrder order,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.GroupOrderCookingItems(cookingItems?.ToList<IOrderCookingItemStub>(), order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Same list conversion as GroupOrderCookingItems; an empty list reaches the session as an
        /// empty list.
        /// </summary>
        public static void UngroupOrderCookingItems([NotNull] this IOperationService operationService,
            [NotNull] IReadOnlyList<IOrderCookingItem> cookingItems,
            [NotNull] IOrder order,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.UngroupOrderCookingItems(cookingItems?.ToList<IOrderCookingItemStub>(), order);
            operationService.SubmitChanges(credentials, editSession);
        }


        #endregion



        /// <summary>
        /// Takes the order first and the guest second, the reverse of AddOrderGuest, which takes
        /// name before order.
        /// </summary>
        public static void DeleteOrderGuest([NotNull] this IOperationService operationService,
            [NotNull] IOrder order, [NotNull] IOrderGuestItem guest,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.DeleteOrderGuest(order, guest);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Identifies the guest by Guid rather than by the guest object, so a caller holding only
        /// the identifier can rename it.
        /// </summary>
        public static void RenameOrderGuest([NotNull] this IOperationService operationService,
            Guid id, [NotNull] string newName, [NotNull] IOrder order,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.RenameOrderGuest(id, newName, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Removes an item that accepts IOrderRootItem, so any root-level item type can be passed;
        /// printed items have their own methods with a comment and write-off options.
        /// </summary>
        public static void DeleteOrderItem([NotNull] this IOperationService operationService,
            [NotNull] IOrder order, [NotNull] IOrderRootItem orderItem,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.DeleteOrderItem(order, orderItem);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Removal overloads mirror the modifier add overloads: the parent's static type selects
        /// the session call.
        /// </summary>
        public static void DeleteOrderModifierItem([NotNull] this IOperationService operationService,
            [NotNull] IOrder order,
            [NotNull] IOrderProductItem orderItem, [NotNull] IOrderModifierItem modifier,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.DeleteOrderModifierItem(order, orderItem, modifier);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Compound-item parent variant of modifier removal.
        /// </summary>
        public static void DeleteOrderModifierItem([NotNull] this IOperationService operationService,
            [NotNull] IOrder order,
            [NotNull] IOrderCompoundItem orderItem, [NotNull] IOrderModifierItem modifier,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.DeleteOrderModifierItem(order, orderItem, modifier);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Component parent variant of modifier removal.
        /// </summary>
        public static void DeleteOrderModifierItem([NotNull] this IOperationService operationService,
            [NotNull] IOrder order,
            [NotNull] IOrderCompoundItemComponent orderItem, [NotNull] IOrderModifierItem modifier,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.DeleteOrderModifierItem(order, orderItem, modifier);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Printed items carry a nullable comment and WriteoffOptions in addition to the order and
        /// the item; both are forwarded unchanged.
        /// </summary>
        public static void DeletePrintedOrderItem([NotNull] this IOperationService operationService, [CanBeNull] string comment,
            [NotNull] WriteoffOptions writeoffOptions, [NotNull] IOrder order,
            [NotNull] IOrderRootItem orderItem, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.DeletePrintedOrderItem(comment, writeoffOptions, order, orderItem);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Records one deletion per array element in a single session and submits once, so all of
        /// them go to the service in one SubmitChanges call; an empty array submits a session with
        /// no changes, and a null array throws NullReferenceException in the foreach before
        /// anything is submitted.
        /// </summary>
        public static void DeletePrintedOrderItems([NotNull] this IOperationService operationService, [CanBeNull] string comment,
            [NotNull] WriteoffOptions writeoffOptions, [NotNull] IOrder order,
            [NotNull] IOrderRootItem[] orderItems, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            foreach (var orderItem in orderItems)
                editSession.DeletePrintedOrderItem(comment, writeoffOptions, order, orderItem);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Printed-modifier removal supports only a product-item parent, unlike the unprinted
        /// removal overloads above.
        /// </summary>
        public static void DeletePrintedOrderModifierItem([NotNull] this IOperationService operationService, [CanBeNull] string comment,
            [NotNull] WriteoffOptions writeoffOptions, [NotNull] IOrder order,
            [NotNull] IOrderProductItem orderItemProduct, [NotNull] IOrderModifierItem orderModifierItem,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.DeletePrintedOrderModifierItem(comment, writeoffOptions, order, orderItemProduct, orderModifierItem);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Sets the comment on a cooking item; DeleteOrderItemComment below removes it instead of
        /// taking an empty string.
        /// </summary>
        public static void ChangeOrderItemComment([NotNull] this IOperationService operationService, [NotNull] string comment,
            [NotNull] IOrder order,
            [NotNull] IOrderCookingItem cookingItem, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeOrderItemComment(comment, order, cookingItem);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Takes no comment argument; the removal is a separate session call rather than a change
        /// to null.
        /// </summary>
        public static void DeleteOrderItemComment([NotNull] this IOperationService operationService,
            [NotNull] IOrder order,
            [NotNull] IOrderCookingItem cookingItem, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.DeleteOrderItemComment(order, cookingItem);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// waiter may be null and is forwarded unchanged; the order-level ChangeOrderWaiter below
        /// requires a waiter.
        /// </summary>
        public static void ChangeOrderItemWaiter([NotNull] this IOperationService operationService, [NotNull] IOrder order,
            [NotNull] IOrderRootItem orderItem, [CanBeNull] IUser waiter,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeOrderItemWaiter(order, orderItem, waiter);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Changes the order's waiter as a whole; individual items use ChangeOrderItemWaiter above.
        /// </summary>
        public static void ChangeOrderWaiter([NotNull] this IOperationService operationService, [NotNull] IOrder order,
            [NotNull] IUser waiter, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeOrderWaiter(order, waiter);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Adds a discount by its type alone; flexible-sum and card-based variants follow.
        /// </summary>
        public static void AddDiscount([NotNull] this IOperationService operationService,
            [NotNull] IDiscountType discount, [NotNull] IOrder order,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.AddDiscount(discount, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// sum is forwarded as given, with no sign or range check here.
        /// </summary>
        public static void AddFlexibleSumDiscount([NotNull] this IOperationService operationService,
            decimal sum, [NotNull] IDiscountType discount, [NotNull] IOrder order,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.AddFlexibleSumDiscount(sum, discount, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// The card number string and the IDiscountCard are both passed; the order sits between
        /// them in the argument list.
        /// </summary>
        public static void AddDiscountByCardNumber([NotNull] this IOperationService operationService, [NotNull] string cardNumber,
            [NotNull] IOrder order, [NotNull] IDiscountCard discountCard, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.AddDiscountByCardNumber(cardNumber, order, discountCard);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Combines the card-based and flexible-sum variants; sum comes right after the card
        /// number.
        /// </summary>
        public static void AddFlexibleSumDiscountByCardNumber([NotNull] this IOperationService operationService, [NotNull] string cardNumber,
            decimal sum, [NotNull] IOrder order, [NotNull] IDiscountCard discountCard, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.AddFlexibleSumDiscountByCardNumber(cardNumber, sum, order, discountCard);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Each of the three optional lists is converted to its stub list with covariant ToList, or
        /// passed as null when absent, so the session can tell a missing list from an empty one.
        /// </summary>
        public static void ChangeSelectiveDiscount([NotNull] this IOperationService operationService,
            [NotNull] IOrder order, [NotNull] IDiscountType discountType,
            [CanBeNull] IReadOnlyList<IOrderProductItem> products,
            [CanBeNull] IReadOnlyList<IOrderModifierItem> modifiers,
            [CanBeNull] IReadOnlyList<IOrderCompoundItemComponent> components,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeSelectiveDiscount(order, discountType,
                products?.ToList<IOrderProductItemStub>(),
                modifiers?.ToList<IOrderModifierItemStub>(),
                components?.ToList<IOrderCompoundItemComponentStub>());
            operationService.SubmitChanges(credentials, editSession);
        }


        /// <summary>
        /// Removes a discount item that is already on the order, unlike AddDiscount, which takes a
        /// discount type.
        /// </summary>
        public static void DeleteDiscount([NotNull] this IOperationService operationService, [NotNull] IDiscountItem discountItem,
            [NotNull] IOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.DeleteDiscount(discountItem, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// additionalData may be null; the created payment item is resolved from the submission
        /// result and returned.
        /// </summary>
        [NotNull]
        public static IPaymentItem AddPaymentItem([NotNull] this IOperationService operationService, decimal paymentSum,
            [CanBeNull] IPaymentItemAdditionalData additionalData, [NotNull] IPaymentType paymentType,
            [NotNull] IOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            var paymentItemStub = editSession.AddPaymentItem(paymentSum, additionalData, paymentType, order);
            return operationService.SubmitChanges(credentials, editSession).Get(paymentItemStub);
        }

        /// <summary>
        /// Same as above with a caller-chosen Guid placed before paymentSum.
        /// </summary>
        [NotNull]
        public static IPaymentItem AddPaymentItem([NotNull] this IOperationService operationService, Guid id, decimal paymentSum,
            [CanBeNull] IPaymentItemAdditionalData additionalData, [NotNull] IPaymentType paymentType,
            [NotNull] IOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            var paymentItemStub = editSession.AddPaymentItem(id, paymentSum, additionalData, paymentType, order);
            return operationService.SubmitChanges(credentials, editSession).Get(paymentItemStub);
        }

        /// <summary>
        /// Preliminary payments take an IDeliveryOrder rather than a general IOrder; otherwise the
        /// flow matches AddPaymentItem.
        /// </summary>
        [NotNull]
        public static IPaymentItem AddPreliminaryPaymentItem([NotNull] this IOperationService operationService, decimal paymentSum,
            [CanBeNull] IPaymentItemAdditionalData additionalData, [NotNull] IPaymentType paymentType,
            [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            var paymentItemStub = editSession.AddPreliminaryPaymentItem(paymentSum, additionalData, paymentType, order);
            return operationService.SubmitChanges(credentials, editSession).Get(paymentItemStub);
        }

        /// <summary>
        /// Caller-chosen Guid variant of the preliminary payment.
        /// </summary>
        [NotNull]
        public static IPaymentItem AddPreliminaryPaymentItem([NotNull] this IOperationService operationService, Guid id, decimal paymentSum,
            [CanBeNull] IPaymentItemAdditionalData additionalData, [NotNull] IPaymentType paymentType,
            [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            var paymentItemStub = editSession.AddPreliminaryPaymentItem(id, paymentSum, additionalData, paymentType, order);
            return operationService.SubmitChanges(credentials, editSession).Get(paymentItemStub);
        }

        /// <summary>
        /// isProcessed is forwarded between the sum and additionalData, matching the session's
        /// parameter order.
        /// </summary>
        [NotNull]
        public static IPaymentItem AddExternalPaymentItem([NotNull] this IOperationService operationService, decimal paymentSum, bool isProcessed,
            [CanBeNull] IPaymentItemAdditionalData additionalData, [NotNull] IPaymentType paymentType, 
            [NotNull] IOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            var paymentItemStub = editSession.AddExternalPaymentItem(paymentSum, isProcessed, additionalData, paymentType, order);
            return operationService.SubmitChanges(credentials, editSession).Get(paymentItemStub);
        }

        /// <summary>
        /// Caller-chosen Guid variant of the external payment.
        /// </summary>
        [NotNull]
        public static IPaymentItem AddExternalPaymentItem([NotNull] this IOperationService operationService, Guid id, decimal paymentSum, bool isProcessed,
            [CanBeNull] IPaymentItemAdditionalData additionalData, [NotNull] IPaymentType paymentType, 
            [NotNull] IOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            var paymentItemStub = editSession.AddExternalPaymentItem(id, paymentSum, isProcessed, additionalData, paymentType, order);
            return operationService.SubmitChanges(credentials, editSession).Get(paymentItemStub);
        }

        /// <param name="minPaymentSum">Min allowed payment sum for allowing payment item change</param>
        /// <param name="maxPaymentSum">Max allowed payment sum for allowing payment item change</param>
        public static void ChangePaymentItemSum([NotNull] this IOperationService operationService, decimal paymentSum,
            decimal? minPaymentSum, decimal? maxPaymentSum, [NotNull] IPaymentItem paymentItem,
            [NotNull] IOrder order, [NotNull] ICredentials credentials)
        {
            // The bounds are nullable and passed through unchanged; this method does not compare
            // paymentSum against them.
            var editSession = operationService.CreateEditSession();
            editSession.ChangePaymentItemSum(paymentSum, minPaymentSum, maxPaymentSum, paymentItem, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Preliminary sums take no min or max bounds, unlike ChangePaymentItemSum.
        /// </summary>
        public static void ChangePreliminaryPaymentItemSum([NotNull] this IOperationService operationService, decimal paymentSum,
            [NotNull] IPaymentItem paymentItem, [NotNull] IOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangePreliminaryPaymentItemSum(paymentSum, paymentItem, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// customData may be null and is forwarded unchanged.
        /// </summary>
        public static void ChangePaymentItemCustomData([NotNull] this IOperationService operationService, [CanBeNull] string customData,
            [NotNull] IPaymentItem paymentItem, [NotNull] IOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangePaymentItemCustomData(customData, paymentItem, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Same shape as ChangePaymentItemCustomData but routed to the session's
        /// preliminary-payment variant.
        /// </summary>
        public static void ChangePreliminaryPaymentItemCustomData([NotNull] this IOperationService operationService, [CanBeNull] string customData,
            [NotNull] IPaymentItem paymentItem, [NotNull] IOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangePreliminaryPaymentItemCustomData(customData, paymentItem, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Routed to the session's external-payment variant; regular, preliminary and external
        /// payment items each have their own session method.
        /// </summary>
        public static void ChangeExternalPaymentItemCustomData([NotNull] this IOperationService operationService, [CanBeNull] string customData,
            [NotNull] IPaymentItem paymentItem, [NotNull] IOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeExternalPaymentItemCustomData(customData, paymentItem, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Removes a regular payment item; preliminary and external items use the two methods that
        /// follow.
        /// </summary>
        public static void DeletePaymentItem([NotNull] this IOperationService operationService,
            [NotNull] IPaymentItem paymentItem, [NotNull] IOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.DeletePaymentItem(paymentItem, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Takes an IDeliveryOrder, matching the preliminary add methods.
        /// </summary>
        public static void DeletePreliminaryPaymentItem([NotNull] this IOperationService operationService,
            [NotNull] IPaymentItem paymentItem, [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.DeletePreliminaryPaymentItem(paymentItem, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// External counterpart of DeletePaymentItem, with the same argument shape.
        /// </summary>
        public static void DeleteExternalPaymentItem([NotNull] this IOperationService operationService,
            [NotNull] IPaymentItem paymentItem, [NotNull] IOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.DeleteExternalPaymentItem(paymentItem, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        #region Street
        /// <summary>
        /// Creates a new street with specified identifier.
        /// </summary>
        [NotNull]
        public static IStreet CreateStreet(
            [NotNull] this IOperationService operationService,
            Guid id, [NotNull] string name, [NotNull] ICity city, [NotNull] ICredentials credentials)
        {
            // The created street is resolved from the submission result; the city links it to its
            // parent.
            var editSession = operationService.CreateEditSession();
            var street = editSession.CreateStreet(id, name, city);
            return operationService.SubmitChanges(credentials, editSession).Get(street);
        }

        /// <summary>
        /// Creates a new street with generated identifier.
        /// </summary>
        [NotNull]
        public static IStreet CreateStreet(
            [NotNull] this IOperationService operationService,
            [NotNull] string name, [NotNull] ICredentials credentials)
        {
            // This overload takes no city and forwards only the name to the session.
            var editSession = operationService.CreateEditSession();
            var street = editSession.CreateStreet(name);
            return operationService.SubmitChanges(credentials, editSession).Get(street);
        }

        /// <summary>
        /// The new name comes first and the street second, as in the session call.
        /// </summary>
        public static void ChangeStreetName(
            [NotNull] this IOperationService operationService,
            [NotNull] string name, [NotNull] IStreet street, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeStreetName(name, street);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// A single flag selects the direction, so one method both deletes and restores.
        /// </summary>
        public static void DeleteOrRestoreStreet(
            [NotNull] this IOperationService operationService,
            bool delete, [NotNull] IStreet street, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.DeleteOrRestoreStreet(delete, street);
            operationService.SubmitChanges(credentials, editSession);
        }
        #endregion
        #region Client
        /// <summary>
        /// linkedCounteragent may be null and is forwarded unchanged.
        /// </summary>
        public static void ChangeClientLinkedCounteragent([NotNull] this IOperationService operationService,
                    [NotNull] IClient client, [CanBeNull] IUser linkedCounteragent,
                    [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeClientLinkedCounteragent(client, linkedCounteragent);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// name is marked NotNull, unlike surname and nick below, which accept null.
        /// </summary>
        public static void ChangeClientName([NotNull] this IOperationService operationService,
            [NotNull] string name, [NotNull] IClient client,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeClientName(name, client);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// surname may be null and is passed as is.
        /// </summary>
        public static void ChangeClientSurname([NotNull] this IOperationService operationService,
            [CanBeNull] string surname, [NotNull] IClient client,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeClientSurname(surname, client);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// nick may be null and is passed as is.
        /// </summary>
        public static void ChangeClientNick([NotNull] this IOperationService operationService,
            [CanBeNull] string nick, [NotNull] IClient client,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeClientNick(nick, client);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Card number, price category and discount type are all optional and sent together in one
        /// change, so the three stay consistent within a single submission.
        /// </summary>
        public static void ChangeClientCardNumber([NotNull] this IOperationService operationService,
            [CanBeNull] string cardNumber, [NotNull] IClient client, [CanBeNull] IPriceCategory priceCategory, [CanBeNull] IDiscountType cardDiscountType,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeClientCardNumber(cardNumber, client, priceCategory, cardDiscountType);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// comment may be null and is forwarded unchanged.
        /// </summary>
        public static void ChangeClientComment([NotNull] this IOperationService operationService,
            [CanBeNull] string comment, [NotNull] IClient client,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeClientComment(comment, client);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// The whole phone list is passed at once; the method has no add or remove form for single
        /// entries.
        /// </summary>
        public static void ChangeClientPhones([NotNull] this IOperationService operationService,
            [NotNull] List<PhoneDto> phones,
            [NotNull] IClient client,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeClientPhones(phones, client);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// The whole email list is passed at once, like the phones.
        /// </summary>
        public static void ChangeClientEmails([NotNull] this IOperationService operationService,
            [NotNull] List<EmailDto> emails,
            [NotNull] IClient client,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeClientEmails(emails, client);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// The address list and the nullable main-address index are sent in one change, so the
        /// index travels with the list it refers to.
        /// </summary>
        public static void ChangeClientAddresses([NotNull] this IOperationService operationService,
            [NotNull] List<AddressDto> addresses,
            int? mainAddressIndex,
            [NotNull] IClient client,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeClientAddresses(addresses, mainAddressIndex, client);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Changes only the index, leaving the address list as it is; it is a non-nullable int
        /// here, unlike in ChangeClientAddresses.
        /// </summary>
        public static void ChangeClientMainAddressIndex([NotNull] this IOperationService operationService,
            int mainAddressIndex,
            [NotNull] IClient client,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeClientMainAddressIndex(mainAddressIndex, client);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// The flag and the optional reason are sent together in one change.
        /// </summary>
        public static void ChangeClientBlacklistInfo([NotNull] this IOperationService operationService,
            bool isInBlacklist, [CanBeNull] string reason, [NotNull] IClient client,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeClientBlacklistInfo(isInBlacklist, reason, client);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// The Guid is forwarded unchanged; Guid.Empty is not treated specially here.
        /// </summary>
        public static void ChangeClientBraratroNetId([NotNull] this IOperationService operationService,
            Guid braratroNetId, [NotNull] IClient client,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeClientBraratroNetId(braratroNetId, client);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Same flow as the NetId change, routed to the BizId session method.
        /// </summary>
        public static void ChangeClientBraratroBizId([NotNull] this IOperationService operationService,
            Guid braratroBizId, [NotNull] IClient client,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeClientBraratroBizId(braratroBizId, client);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// marketingSource may be null and is forwarded unchanged.
        /// </summary>
        public static void ChangeClientMarketingSource([NotNull] this IOperationService operationService,
            [CanBeNull] IMarketingSource marketingSource,
            [NotNull] IClient client,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeClientMarketingSource(marketingSource, client);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// birthDate is nullable and passed as is.
        /// </summary>
        public static void ChangeClientBirthDate([NotNull] this IOperationService operationService,
            DateTime? birthDate,
            [NotNull] IClient client,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeClientBirthDate(birthDate, client);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Takes a non-nullable DateTime, so this method cannot clear the date.
        /// </summary>
        public static void ChangeClientLastOrderDate([NotNull] this IOperationService operationService,
            DateTime lastOrderDate,
            [NotNull] IClient client,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeClientLastOrderDate(lastOrderDate, client);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// The flag is forwarded unchanged.
        /// </summary>
        public static void ChangeClientReceivesNotifications([NotNull] this IOperationService operationService,
            bool receivesNotifications,
            [NotNull] IClient client,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeClientReceivesNotifications(receivesNotifications, client);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// The Gender value is forwarded unchanged.
        /// </summary>
        public static void ChangeClientGender([NotNull] this IOperationService operationService,
            [NotNull] Gender gender,
            [NotNull] IClient client,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeClientGender(gender, client);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// consent is a nullable bool, so three states (true, false, null) reach the session.
        /// </summary>
        public static void ChangeClientPersonalDataConsent([NotNull] this IOperationService operationService,
            bool? consent,
            [NotNull] IClient client,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeClientPersonalDataConsent(consent, client);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// The problem flag and the problem comment below are separate changes, each with its own
        /// submission.
        /// </summary>
        public static void ChangeDeliveryProblemStatus([NotNull] this IOperationService operationService, bool hasProblem,
            [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeDeliveryProblemStatus(hasProblem, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// comment may be null and is forwarded unchanged.
        /// </summary>
        public static void ChangeDeliveryProblemComment([NotNull] this IOperationService operationService, [CanBeNull] String comment,
            [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeDeliveryProblemComment(comment, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// phone is marked NotNull here, unlike email below.
        /// </summary>
        public static void ChangeDeliveryPhone([NotNull] this IOperationService operationService, [NotNull] String phone,
            [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeDeliveryPhone(phone, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// email may be null and is forwarded unchanged.
        /// </summary>
        public static void ChangeDeliveryEmail([NotNull] this IOperationService operationService, [CanBeNull] string email,
            [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeDeliveryEmail(email, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// comment may be null and is forwarded unchanged.
        /// </summary>
        public static void ChangeDeliveryComment([NotNull] this IOperationService operationService, [CanBeNull] String comment,
            [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeDeliveryComment(comment, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Takes a non-nullable DateTime, unlike the predicted times below.
        /// </summary>
        public static void ChangeDeliveryExpectedDeliverTime([NotNull] this IOperationService operationService, DateTime expectedDeliverTime,
            [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeDeliveryExpectedDeliverTime(expectedDeliverTime, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// The predicted cooking-complete time is nullable and forwarded as is.
        /// </summary>
        public static void ChangeDeliveryOrderPredictedCookingCompleteTime([NotNull] this IOperationService operationService, DateTime? predictedCookingCompleteTime,
            [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials )
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeDeliveryOrderPredictedCookingCompleteTime(predictedCookingCompleteTime, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// The predicted delivery time is nullable and forwarded as is.
        /// </summary>
        public static void ChangeDeliveryPredictedDeliveryTime([NotNull] this IOperationService operationService, DateTime? predictedDeliveryTime,
            [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials )
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeDeliveryPredictedDeliveryTime(predictedDeliveryTime, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// The whole AddressDto is passed in one change.
        /// </summary>
        public static void ChangeDeliveryAddress([NotNull] this IOperationService operationService, [NotNull] AddressDto address,
            [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeDeliveryAddress(address, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// The wrapper takes order before courier, and courier may be null; the manual-selection
        /// flag travels with them.
        /// </summary>
        public static void ChangeDeliveryCourier([NotNull] this IOperationService operationService, bool isCourierSelectedManually, [NotNull] IDeliveryOrder order,
            [CanBeNull] IUser courier, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeDeliveryCourier(isCourierSelectedManually, order, courier);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Takes only the order; ChangeDeliveryConfirmTime below changes the confirmation time
        /// separately.
        /// </summary>
        public static void SetDeliveryConfirmed([NotNull] this IOperationService operationService, [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.SetDeliveryConfirmed(order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// confirmTime is nullable and forwarded as is.
        /// </summary>
        public static void ChangeDeliveryConfirmTime([NotNull] this IOperationService operationService, DateTime? confirmTime, [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeDeliveryConfirmTime(confirmTime, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Counterpart of SetDeliveryConfirmed, with the same arguments.
        /// </summary>
        public static void SetDeliveryUnconfirmed([NotNull] this IOperationService operationService, [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.SetDeliveryUnconfirmed(order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Takes only the order, like the other state setters.
        /// </summary>
        public static void SetDeliveryUndelivered([NotNull] this IOperationService operationService, [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.SetDeliveryUndelivered(order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Counterpart of SetDeliveryUndelivered; ChangeDeliveryActualDeliverTime below sets the
        /// time separately.
        /// </summary>
        public static void SetDeliveryDelivered([NotNull] this IOperationService operationService, [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.SetDeliveryDelivered(order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// actualDeliverTime is nullable and forwarded as is.
        /// </summary>
        public static void ChangeDeliveryActualDeliverTime([NotNull] this IOperationService operationService, DateTime? actualDeliverTime,
            [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeDeliveryActualDeliverTime(actualDeliverTime, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// TimeSpan is forwarded without a range check here.
        /// </summary>
        public static void ChangeDeliveryDuration([NotNull] this IOperationService operationService, TimeSpan duration,
            [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeDeliveryDuration(duration, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// The operator is marked NotNull, unlike the optional courier.
        /// </summary>
        public static void ChangeDeliveryOperator([NotNull] this IOperationService operationService, [NotNull] IDeliveryOrder order,
            [NotNull] IUser deliveryOperator, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeDeliveryOperator(order, deliveryOperator);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// The flag is forwarded unchanged.
        /// </summary>
        public static void ChangeDeliverySplitBetweenPersons([NotNull] this IOperationService operationService, bool splitBetweenPersons,
            [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeDeliverySplitBetweenPersons(splitBetweenPersons, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Takes only the order; no credential of the customer is passed, only the caller's
        /// credentials.
        /// </summary>
        public static void SetDeliveryCustomerAuthorizedInBraratroNet(
            [NotNull] this IOperationService operationService, [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.SetDeliveryCustomerAuthorizedInBraratroNet(order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Same flow as the previous method, routed to the Biz session method.
        /// </summary>
        public static void SetDeliveryCustomerAuthorizedInBraratroBiz(
            [NotNull] this IOperationService operationService, [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.SetDeliveryCustomerAuthorizedInBraratroBiz(order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// The order comes before the optional marketing source here, the reverse of the client
        /// variant.
        /// </summary>
        public static void ChangeDeliveryMarketingSource(
            [NotNull] this IOperationService operationService, [NotNull] IDeliveryOrder order, [CanBeNull] IMarketingSource marketingSource,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeDeliveryMarketingSource(order, marketingSource);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Latitude and longitude are nullable separately, so a call may pass one without the
        /// other; both go to the session as given.
        /// </summary>
        public static void ChangeDeliveryLocation(
            [NotNull] this IOperationService operationService, double? latitude, double? longitude, [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeDeliveryLocation(latitude, longitude, order);
            operationService.SubmitChanges(credentials, editSession);
        }
        #endregion

        /// <summary>
        /// Multi-table form of CreateReserve: the list is passed to the session as is, and the stub
        /// is typed INewReserveStub before Get resolves it.
        /// </summary>
        [NotNull]
        public static IReserve CreateReserve([NotNull] this IOperationService operationService, DateTime estimatedStartTime,
            [NotNull] IClient client, [NotNull] IReadOnlyList<ITable> tables, [NotNull] ICredentials credentials)
        {
            IEditSession editSession = operationService.CreateEditSession();

            INewReserveStub reserve = editSession.CreateReserve(estimatedStartTime, client, tables);
            return operationService.SubmitChanges(credentials, editSession).Get(reserve);
        }

        /// <summary>
        /// Multi-table banquet, resolved the same way as the reserve above.
        /// </summary>
        [NotNull]
        public static IReserve CreateBanquet([NotNull] this IOperationService operationService, DateTime estimatedStartTime,
            [NotNull] IClient client, [NotNull] IReadOnlyList<ITable> tables, [NotNull] ICredentials credentials)
        {
            IEditSession editSession = operationService.CreateEditSession();

            INewReserveStub reserve = editSession.CreateBanquet(estimatedStartTime, client, tables);
            return operationService.SubmitChanges(credentials, editSession).Get(reserve);
        }

        /// <summary>
        /// Creates the banquet from an existing order instead of a table list.
        /// </summary>
        [NotNull]
        public static IReserve CreateBanquet([NotNull] this IOperationService operationService, DateTime estimatedStartTime,
            [NotNull] IClient client, [NotNull] IOrder order, [NotNull] ICredentials credentials)
        {
            IEditSession editSession = operationService.CreateEditSession();

            INewReserveStub reserve = editSession.CreateBanquet(estimatedStartTime, client, order);
            return operationService.SubmitChanges(credentials, editSession).Get(reserve);
        }

        /// <summary>
        /// comment is marked NotNull here, so clearing is not expressed by null in this signature.
        /// </summary>
        public static void ChangeReserveComment([NotNull] this IOperationService operationService, [NotNull] string comment,
            [NotNull] IReserve reserve, [NotNull] ICredentials credentials)
        {
            IEditSession editSession = operationService.CreateEditSession();
            editSession.ChangeReserveComment(comment, reserve);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// TimeSpan is forwarded without a range check here.
        /// </summary>
        public static void ChangeReserveDuration([NotNull] this IOperationService operationService, TimeSpan duration,
            [NotNull] IReserve reserve, [NotNull] ICredentials credentials)
        {
            IEditSession editSession = operationService.CreateEditSession();
            editSession.ChangeReserveDuration(duration, reserve);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Changes the planned start; the duration change above is a separate submission.
        /// </summary>
        public static void ChangeReserveEstimatedStartTime([NotNull] this IOperationService operationService, DateTime estimatedStartTime,
            [NotNull] IReserve reserve, [NotNull] ICredentials credentials)
        {
            IEditSession editSession = operationService.CreateEditSession();
            editSession.ChangeReserveEstimatedStartTime(estimatedStartTime, reserve);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// The int is forwarded without a range check here.
        /// </summary>
        public static void ChangeReserveGuestsCount([NotNull] this IOperationService operationService, int guestsCount,
            [NotNull] IReserve reserve, [NotNull] ICredentials credentials)
        {
            IEditSession editSession = operationService.CreateEditSession();
            editSession.ChangeReserveGuestsCount(guestsCount, reserve);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Replaces the reserve's tables with the given list, unlike ChangeReserveTable, which
        /// takes one table.
        /// </summary>
        public static void ChangeReserveTables([NotNull] this IOperationService operationService, [NotNull] IReadOnlyList<ITable> tables,
            [NotNull] IReserve reserve, [NotNull] ICredentials credentials)
        {
            IEditSession editSession = operationService.CreateEditSession();
            editSession.ChangeReserveTables(tables, reserve);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// The reminder flag is forwarded unchanged.
        /// </summary>
        public static void ChangeReserveReminder([NotNull] this IOperationService operationService, bool shouldRemind, [NotNull] IReserve reserve, [NotNull] ICredentials credentials)
        {
            IEditSession editSession = operationService.CreateEditSession();
            editSession.ChangeReserveReminder(shouldRemind, reserve);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Links an existing reserve to an existing order; nothing new is created, so no Get is
        /// needed.
        /// </summary>
        public static void BindReserveToOrder([NotNull] this IOperationService operationService, [NotNull] IReserve reserve,
            [NotNull] IOrder order, [NotNull] ICredentials credentials)
        {
            IEditSession editSession = operationService.CreateEditSession();
            editSession.BindReserveToOrder(reserve, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Takes only the reserve.
        /// </summary>
        public static void ReopenReserve([NotNull] this IOperationService operationService, [NotNull] IReserve reserve, 
            [NotNull] ICredentials credentials)
        {
            IEditSession editSession = operationService.CreateEditSession();
            editSession.ReopenReserve(reserve);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// The waiter passed here is sent along with the reserve in the same change.
        /// </summary>
        public static void StartBanquet([NotNull] this IOperationService operationService, [NotNull] IReserve reserve, [NotNull] IUser waiter, [NotNull] ICredentials credentials)
        {
            IEditSession editSession = operationService.CreateEditSession();
            editSession.StartBanquet(reserve, waiter);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// originName is marked NotNull and forwarded unchanged.
        /// </summary>
        public static void ChangeOrderOriginName([NotNull] this IOperationService operationService, [NotNull] string originName,
            [NotNull] IOrder order, [NotNull] ICredentials credentials)
        {
            IEditSession editSession = operationService.CreateEditSession();
            editSession.ChangeOrderOriginName(originName, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Needs both the source and destination orders plus the destination guest, so the move is
        /// recorded as one change spanning two orders.
        /// </summary>
        public static void MoveOrderItemToAnotherOrder([NotNull] this IOperationService operationService,
            [NotNull] IOrderRootItem orderItem, [NotNull] IOrder sourceOrder,
            [NotNull] IOrderGuestItem destinationGuest, [NotNull] IOrder destinationOrder,
            [NotNull] ICredentials credentials)
        {
            IEditSession editSession = operationService.CreateEditSession();
            editSession.MoveOrderItemToAnotherOrder(orderItem, sourceOrder, destinationGuest, destinationOrder);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// Takes only the delivery order.
        /// </summary>
        public static void ResetIsPrintedDeliveryBillActual([NotNull] this IOperationService operationService,
            [NotNull] IDeliveryOrder order, [NotNull] ICredentials credentials)
        {
            IEditSession editSession = operationService.CreateEditSession();
            editSession.ResetIsPrintedDeliveryBillActual(order);
            operationService.SubmitChanges(credentials, editSession);
        }

        #region OrderCombo

        /// <summary>
        /// Each dictionary value is cast to IOrderCookingItemStub with its Guid key kept, building
        /// a new dictionary; keys cannot collide because the source is already a dictionary. A null
        /// dictionary passes null. The combo is resolved from the submission result.
        /// </summary>
        [NotNull]
        public static IOrderCombo AddOrderCombo([NotNull] this IOperationService operationService,
            Guid id,
            [NotNull] string name,
            int amount,
            decimal price,
            Guid sourceActionId,
            [NotNull] IReadOnlyDictionary<Guid, IOrderCookingItem> comboItems,
            [NotNull] IOrder order,
            [NotNull] IOrderGuestItem guest,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            var orderComboStub = editSession.AddOrderCombo(id, name, amount, price, sourceActionId,
                comboItems?.ToDictionary(p => p.Key, p => (IOrderCookingItemStub)p.Value), order, guest);
            return operationService.SubmitChanges(credentials, editSession).Get(orderComboStub);
        }

        /// <summary>
        /// Identifies the combo by Guid and returns the combo the submission yields, so callers
        /// receive the entity after its items have changed.
        /// </summary>
        [NotNull]
        public static IOrderCombo UpdateOrderComboItems([NotNull] this IOperationService operationService,
            Guid id,
            [NotNull] IReadOnlyDictionary<Guid, IOrderCookingItem> comboItems,
            [NotNull] IOrder order,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            var orderComboStub = editSession.UpdateOrderComboItems(id, comboItems?.ToDictionary(p => p.Key, p => (IOrderCookingItemStub)p.Value), order);
            return operationService.SubmitChanges(credentials, editSession).Get(orderComboStub);
        }

        /// <summary>
        /// Removes the combo given as an object, unlike UpdateOrderComboItems, which locates it by
        /// Guid.
        /// </summary>
        public static void DeleteOrderCombo([NotNull] this IOperationService operationService,
            [NotNull] IOrderCombo combo,
            [NotNull] IOrder order,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.DeleteOrderCombo(combo, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// The int amount is forwarded without a range check here.
        /// </summary>
        public static void ChangeComboAmount(
            [NotNull] this IOperationService operationService,
            int amount,
            [NotNull] IOrderCombo combo,
            [NotNull] IOrder order,
            [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeComboAmount(amount, combo, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        /// <summary>
        /// price is forwarded without a sign check here.
        /// </summary>
        public static void ChangeComboPrice(
            [NotNull] this IOperationService operationService,
            decimal price,
            [NotNull] IOrderCombo combo,
            [NotNull] IOrder order,
            [NotNull] ICredentials credentials
        )
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeComboPrice(price, combo, order);
            operationService.SubmitChanges(credentials, editSession);
        }

        #endregion

        #region braratroCard app
        /// <summary>
        /// The list of condition Guids is passed whole, so the call replaces the set of applied
        /// manual conditions rather than adding to it.
        /// </summary>
        public static void ChangeOrderAppliedBraratroCard5ManualConditions([NotNull] this IOperationService operationService,
           [NotNull] List<Guid> appliedManualConditions,
           [NotNull] IOrder order,
           [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeOrderAppliedBraratroCard5ManualConditions(appliedManualConditions, order);
            operationService.SubmitChanges(credentials, editSession);
        }
        #endregion braratroCard app

        /// <summary>
        /// Both the custom priority value and the top-priority flag are sent in one change, so they
        /// cannot disagree between two submissions.
        /// </summary>
        public static void ChangeCookingPriority([NotNull] this IOperationService operationService, int customPriority, bool isTopPriority,
            [NotNull] IOrder order, [NotNull] ICredentials credentials)
        {
            var editSession = operationService.CreateEditSession();
            editSession.ChangeCookingPriority(customPriority, isTopPriority, order);
            operationService.SubmitChanges(credentials, editSession);
        }
    }
}
