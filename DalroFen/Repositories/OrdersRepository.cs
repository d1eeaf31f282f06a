/*
 * Manages orders through an operation service. It looks orders up, creates and edits them, bills
 * them, splits them between cash registers and deletes them, and it takes credentials from the
 * auth service for calls that change an order. Edits either go through an IEditSession that
 * callers fill and then submit with SaveChanges, or call the operation service directly for orders
 * that already exist. Billing runs BillWithDivide, then BillOrderInternal (set type, print pending
 * dishes, print the bill cheque, reread), then DivideIfNeeded, and each result is wrapped as a
 * DividedOrder with a legal entity code. Orders created here get an origin name and an external
 * id, which lets TryFindOrderByExternalId find them again. Child orders are found through their
 * ParentId external data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Converters;
using DalroFen.Exceptions;
using DalroFen.Helpers;
using DalroFen.Services;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Organization;
using Brarovo.Front.Api.V6Preview4.Data.Organization.Sections;
using Brarovo.Front.Api.V6Preview4.Data.Print;
using Brarovo.Front.Api.V6Preview4.Data.Security;
using Brarovo.Front.Api.V6Preview4.Editors;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;
using Brarovo.Front.Api.V6Preview4.Exceptions;
using Brarovo.Front.Api.V6Preview4.Extensions;

using IPointOfSale = Brarovo.Front.Api.V6Preview4.Data.Organization.IPointOfSale;
using ILog = DalroFen.Services.ILog;

namespace DalroFen.Repositories
{
    /// <summary>
    /// Репозиторий состояния сессии с вызывающим приложением
    /// </summary>
    public sealed class OrdersRepository : IOrdersRepository
    {
        /// <summary>
        /// Supplies the credentials for order changes and submissions. DeleteOrder is the one call
        /// that passes the service itself instead of its credentials.
        /// </summary>
        private readonly IAuthService _authService;
        private readonly IOperationService operationService;

        /// <summary>
        /// CreateOrder stamps this value as the origin name, and TryFindOrderByExternalId only
        /// matches orders whose OriginName equals it. If it is changed, orders stored under the old
        /// value are no longer found.
        /// </summary>
        internal const string VelreniaOriginName = "Solvonor";
        /// <summary>
        /// External-data key holding a parent order id. SearchByParentId compares the stored value
        /// with the parent Guid's ToString() form, so a child is found only if its value was
        /// written in exactly that format.
        /// </summary>
        internal const string ParentId = "ParentId";
        /// <summary>
        /// CreateOrder writes the caller's external order id under this key, and
        /// TryFindOrderByExternalId reads it back as a string.
        /// </summary>
        internal const string VelreniaId = "VelreniaId";
        /// <summary>
        /// CreateOrder(OrderCreateData) stores the serialized guest info under this key, after the
        /// order has first been saved.
        /// </summary>
        internal const string GuestId = "GuestId";
        
        private readonly ILog _log;

        public OrdersRepository(
            IAuthService authService,
            IOperationService operationService,
            ILog log)
        {
            _authService = authService;
            this.operationService = operationService;
            _log = log;
        }
        
        /// <summary>
        /// Resolves the table number to a table and returns every order linked to that table's id.
        /// Throws TableNotFoundException when no section in any terminal group has that number.
        /// </summary>
        public IReadOnlyList<IOrder> GetOrdersByTableNumber(int tableNumber)
        {
            var sw = Stopwatch.StartNew();
            try
            {
                var targetTable = FindTable(tableNumber);
                if (targetTable == null)
                {
                    throw new TableNotFoundException(tableNumber);
                }

                // An order attached to several tables is included as soon as any one of them
                // matches.
                return operationService
                    .GetOrders()
                    .Where(o => o.Tables.Any(t => t.Id == targetTable.Id))
                    .ToList();
            }
            finally
            {
                // This runs in finally, so the duration is logged even when the table lookup
                // throws. It uses the same message text as GetOrders.
                _log.Info($"GetOrders duration: {sw.Elapsed}");
            }
        }

        /// <summary>
        /// Searches terminal groups, then their restaurant sections, then the tables, and returns
        /// the first table with the number. If two sections reuse a number, the earlier group and
        /// section win. Returns null when nothing matches.
        /// </summary>
        private ITable FindTable(int tableNumber)
        {
            var groups = operationService.GetTerminalsGroups();
            foreach (var terminalsGroup in groups)
            {
                var sections = operationService.GetTerminalsGroupRestaurantSections(terminalsGroup);
                foreach (var restaurantSection in sections)
                {
                    var table = restaurantSection.Tables.FirstOrDefault(x => x.Number == tableNumber);
                    if (table != null)
                    {
                        return table;
                    }
                }
            }

            return null;
        }

        #region Orders
        /// <summary>
        /// Times only the fetch itself; the list is returned unfiltered.
        /// </summary>
        public IReadOnlyList<IOrder> GetOrders()
        {
            var sw = Stopwatch.StartNew();
            var orders = operationService.GetOrders();
            _log.Info($"GetOrders duration: {sw.Elapsed}");

            return orders;
        }

        /// <summary>
        /// Callers in this class treat a null result as "order not found".
        /// </summary>
        public IOrder TryGetOrderById(Guid id)
        {
            return operationService.TryGetOrderById(id);
        }

        public IProduct GetProductById(Guid id)
        {
            return operationService.GetProductById(id);
        }

        public IProductSize GetProductSizeById(Guid id)
        {
            return operationService.GetProductSizeById(id);
        }

        private IEnumerable<IOrderType> GetOrderTypes()
        {
            return operationService.GetOrderTypes();
        }

        /// <summary>
        /// Returns null when the order does not exist. If billing throws
        /// EntityAlreadyInUseException, the exception is swallowed and the order as first read is
        /// converted, so the caller gets its unbilled state instead of an error.
        /// </summary>
        public VelreniaOrder TryBillOrder(Guid orderId)
        {
            var order = operationService.TryGetOrderById(orderId);
            if (order == null)
            {
                return null;
            }

            try
            {
                order = BillOrderInternal(order);
            }
            catch (EntityAlreadyInUseException)
            {
            }

            return order.GetSolvonorOrderInfoFromBraratroOrder();
        }

        /// <summary>
        /// Unlike TryBillOrder, this uses GetOrderById and lets an in-use exception reach the
        /// caller.
        /// </summary>
        public VelreniaOrder BillOrder(Guid orderId)
        {
            var order = operationService.GetOrderById(orderId);
            order = BillOrderInternal(order);
            return order.GetSolvonorOrderInfoFromBraratroOrder();
        }
        
        /// <summary>
        /// Печатает счёт заказа и при необходимости разделяет заказ по кассам
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public DividedOrder[] BillWithDivide(Guid orderId)
        {
            var order = operationService.TryGetOrderById(orderId);

            // An unknown id is treated as a parent that has already been split. Every order whose
            // ParentId equals this id is billed recursively and the results are concatenated.
            // Example: parent P with children A and B gives the results of BillWithDivide(A)
            // followed by those of BillWithDivide(B). With no children the result is an empty
            // array.
            if (order == null)
            {
                _log.Warn($"Parent order with Id:{orderId} not found");

                var childOrders = SearchByParentId(orderId);
                var recursiveResult = new List<DividedOrder>();

                foreach (var childOrder in childOrders)
                {
                    // Each child id comes from the current order list, so the recursive call
                    // normally finds the order and takes the billing path below instead of
                    // searching again.
                    var dividedOrders = BillWithDivide(childOrder.Order.Id);
                    recursiveResult.AddRange(dividedOrders);
                }

                return recursiveResult.ToArray();
            }

            // Closed and deleted orders are returned as a single element without being billed or
            // split.
            if (order.Status == OrderStatus.Closed || order.Status == OrderStatus.Deleted)
            {
                _log.Warn($"Order with Id:{orderId} In status: {order.Status}.");
                return new DividedOrder[] { ConvertToDividedOrder(order) };
            }

            try
            {
                // Only New orders are billed. An order already in Bill status goes straight to the
                // split check.
                if (order.Status == OrderStatus.New)
                {
                    order = BillOrderInternal(order);
                }

                // Разделяет чек для печати в различные кассы (при необходимости)
                return DivideIfNeeded(order);
            }
            catch (EntityAlreadyInUseException)
            {
                // The in-use exception may come from billing or from splitting. Either way one
                // unsplit order is returned with its status forced to New, whatever its real
                // status is.
                var velreniaOrder = order.GetSolvonorOrderInfoFromBraratroOrder();
                velreniaOrder.Status = VelreniaOrderStatus.New;
                // LegalEntityCode stays unset here, unlike the results of ConvertToDividedOrder.
                return new DividedOrder[] { new DividedOrder() { Order = velreniaOrder } };
            }
        }

        /// <summary>
        /// Отменяет печать счета и озращает заказ в статус "Новый"
        /// </summary>
        /// <param name="id">ID заказа Braratro</param>
        /// <returns></returns>
        public bool CancelBillOrder(Guid id)
        {
            var order = operationService.GetOrderById(id);
            // Any status other than Bill counts as success with nothing to cancel, including New,
            // Closed and Deleted.
            if (order.Status != OrderStatus.Bill)
            {
                return true;
            }

            try
            {
                var cred = _authService.GetCredentials();
                operationService.CancelBill(cred, order);
                return true;
            }
            catch (EntityAlreadyInUseException)
            {
                // False tells the caller that the order was locked, which is distinct from the
                // true returned when it was cancelled or had nothing to cancel.
                return false;
            }
        }

        /// <summary>
        /// Устанавливает тип заказа для общего назначения. Эти заказы будут печатать чеки в тот кассовый аппарат, через который они оплачены
        /// </summary>
        /// <param name="editSession"></param>
        /// <param name="orderStub"></param>
        private void SetCommonType(IEditSession editSession, IOrderStub orderStub)
        {
            // When no common type exists, the order keeps whatever type the session gives it and
            // no error is raised.
            var orderType = GetCommonOrderType();
            if (orderType != null)
            {
                editSession.SetOrderType(orderType, orderStub);
                _log.Info("Order Type set to " + orderType.Name);
            }
        }

        private IOrderType GetCommonOrderType()
        {
            var orderTypes = GetOrderTypes();
            // The common type is the first active type whose service type is DeliveryByCourier, in
            // the order GetOrderTypes returns them.
            return orderTypes.FirstOrDefault(t => t.IsActive && t.OrderServiceType == OrderServiceType.DeliveryByCourier);
        }

        public void SetWaiter(IEditSession editSession, IOrderStub orderStub, IUser waiter)
        {
            editSession.ChangeOrderWaiter(orderStub, waiter);
        }

        /// <summary>
        /// Prints only for New orders, and only their cooking items that have no PrintTime and are
        /// not deleted. When nothing qualifies, the same order object is returned. Otherwise the
        /// order is reread after printing.
        /// </summary>
        private IOrder PrintDishes(IOrder order, ICredentials credentials)
        {
            // A null Items collection is treated like an empty one.
            if (order.Status != OrderStatus.New || order.Items == null)
            {
                return order;
            }

            var items = order.Items.OfType<IOrderCookingItem>()
                .Where(p => !p.PrintTime.HasValue && !p.Deleted)
                .ToList();

            if (items.Count == 0)
            {
                return order;
            }

            operationService.PrintOrderItems(
                credentials,
                order,
                items);
            return operationService.GetOrderById(order.Id);
        }

        private IOrder BillOrderInternal(IOrder order)
        {
            // Only New orders are billed; any other status is returned untouched and nothing is
            // printed.
            if (order.Status != OrderStatus.New)
            {
                return order;
            }

            var cred = _authService.GetCredentials();
            // An existing order without a type is given the common type through the operation
            // service directly, not through an edit session.
            if (order.OrderType == null)
            {
                var orderType = GetCommonOrderType();
                if (orderType != null)
                {
                    SetOrderType(orderType, order, cred);
                }
            }

            // Dishes are printed before the bill cheque. PrintDishes returns a reread order, so
            // PrintBillCheque receives the state after dish printing.
            order = PrintDishes(order, cred);
            
            operationService.PrintBillCheque(
                cred, 
                order,
                PrinterSelectionMode.Default);
            

            // Rereads the order so the returned object shows its state after the cheque is
            // printed.
            return operationService.GetOrderById(order.Id);
        }

        #region AddOrder

        /// <summary>
        /// Turns the incoming item into an OrderProduct. The size and the modifiers are resolved
        /// through extension methods, each modifier product is looked up by ExternalId, and its
        /// group is looked up only when ParentGroupId is set. Products without a Template are added
        /// as plain items; products with one are added as compound items.
        /// </summary>
        public void AddProductToOrder(IEditSession editSession, OrderItem product, IOrderStub orderStub,
            IOrderGuestItemStub guestOrder)
        {
            var size = product.GetProductSize(operationService);
            var braratroProduct = GetProductById(product.ExternalId);
            var orderProduct = new OrderProduct()
            {
                Product = braratroProduct,
                Size = size,
                Amount = product.Amount,
                Modifiers = product.GetModifiersForBraratroProduct(braratroProduct).Select(modifier =>
                    new OrderProduct()
                    {
                        Amount = modifier.Amount,
                        Product = GetProductById(modifier.ExternalId),
                        ProductGroup = modifier.ParentGroupId == null ? null : operationService.GetProductGroupById(modifier.ParentGroupId.Value)
                    }).ToList()
            };

            if (braratroProduct.Template == null)
            {
                AddBasicProduct(editSession, orderProduct, orderStub, guestOrder);
            }
            else
            {
                AddCompoundProduct(editSession, orderProduct, orderStub, guestOrder, size);
            }
        }

        private void AddBasicProduct(IEditSession editSession, OrderProduct product, IOrderStub orderStub,
            IOrderGuestItemStub guestOrder)
        {
            // Adds one item carrying the full amount and attaches every modifier to that item
            // stub.
            INewOrderProductItemStub itemStub = editSession.AddOrderProductItem(product.Amount,
                product.Product,
                orderStub, guestOrder,
                product.Size);
            foreach (OrderProduct modifier in product.Modifiers)
            {
                // Decimal.ToInt32 truncates toward zero, so a modifier amount of 1.5 becomes 1. A
                // value outside the int range throws OverflowException.
                editSession.AddOrderModifierItem(Decimal.ToInt32(modifier.Amount), modifier.Product, modifier.ProductGroup,
                    orderStub, itemStub);
            }
        }

        /// <summary>
        /// Adds the compound product once per whole unit, each time with its own primary component.
        /// Modifiers in the template's common set are attached to the compound item, and those in
        /// the splittable set to the primary component. A modifier in both sets is added twice; one
        /// in neither set is not added.
        /// </summary>
        private void AddCompoundProduct(IEditSession editSession, OrderProduct product, IOrderStub orderStub,
            IOrderGuestItemStub guestOrder, IProductSize size)
        {
            ICompoundItemTemplate template = product.Product.Template;
            // Product ids of the template's common modifiers, from both group and simple
            // modifiers.
            HashSet<Guid> defaultModifiers = new HashSet<Guid>(operationService.GetCommonGroupModifiersByCompoundItemTemplate(template)
                .SelectMany(x => x.Items).Select(x => x.Product.Id)
                .Concat(operationService.GetCommonSimpleModifiersByCompoundItemTemplate(template).Select(x => x.Product.Id)));
            // Product ids of the template's splittable modifiers, from both group and simple
            // modifiers.
            HashSet<Guid> splittableModifiers = new HashSet<Guid>(operationService.GetSplittableGroupModifiersByCompoundItemTemplate(template)
                .SelectMany(x => x.Items).Select(x => x.Product.Id)
                .Concat(operationService.GetSplittableSimpleModifiersByCompoundItemTemplate(template).Select(x => x.Product.Id)));

            // The amount is truncated. Example: 3 gives three separate compound items, each with
            // its own modifier copies; 2.7 gives two; 0.5 gives zero, so nothing is added.
            int amount = Decimal.ToInt32(product.Amount);
            for (int i = 0; i < amount; i++)
            {
                var addOrderItemStub = editSession.AddOrderCompoundItem(
                    product.Product, orderStub, guestOrder,
                    size);
                var primaryComponentStub =
                    editSession.AddPrimaryComponent(product.Product, orderStub, addOrderItemStub);
                foreach (OrderProduct modifier in product.Modifiers)
                {
                    if (defaultModifiers.Contains(modifier.Product.Id))
                    {
                        editSession.AddOrderModifierItem(Decimal.ToInt32(modifier.Amount),
                            modifier.Product, modifier.ProductGroup, orderStub, addOrderItemStub);
                    }

                    if (splittableModifiers.Contains(modifier.Product.Id))
                    {
                        editSession.AddOrderModifierItem(Decimal.ToInt32(modifier.Amount),
                            modifier.Product, modifier.ProductGroup, orderStub, primaryComponentStub);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Splits the given amount off into a new cooking item stub. MoveDishes uses this for
        /// partial transfers.
        /// </summary>
        public INewOrderCookingItemStub SplitItemInOrder(IEditSession editSession, IOrderStub order,
            IOrderCookingItem orderItem, Decimal amount)
        {
            return editSession.SplitOrderCookingItem(amount, order, orderItem);
        }

        public INewOrderGuestItemStub AddGuestToOrder(IEditSession editSession, GuestInfo guest, IOrderStub orderStub)
        {
            // Uses Name if it is not blank, then Phone, then the fixed default. Example: Name " "
            // and Phone "123" gives the guest name "123".
            string guestName = new [] { guest.Name, guest.Phone }.FirstOrDefault(s => !string.IsNullOrWhiteSpace(s)) ?? "Гость Velrenia";
            return editSession.AddOrderGuest(guest.Id, guestName, orderStub);
        }

        /// <summary>
        /// Сохраняет изменения в braratro заказа
        /// </summary>
        /// <param name="editSession">Объект, представляющий набор актуальных изменений для заказа в braratro</param>
        /// <param name="orderStub">Заглушка с данными для заказа с которым осуществляется работа в текущий момент</param>
        /// <returns></returns>
        public IOrder SaveOrderChanges(IEditSession editSession, INewOrderStub orderStub)
        {
            // Submits the whole session with the current credentials, then maps the new-order stub
            // to the saved order through the submitted entities.
            var submittedEntities = SaveChanges(editSession);
            return submittedEntities.Get(orderStub);
        }

        /// <summary>
        /// Every edit session built in this class is submitted through here.
        /// </summary>
        public ISubmittedEntities SaveChanges(IEditSession editSession)
        {
            var cred = _authService.GetCredentials();
            return operationService.SubmitChanges(cred, editSession);
        }

        /// <summary>
        /// The table may be null when the request has no TableId. The external id and origin name
        /// recorded here are what TryFindOrderByExternalId matches on later.
        /// </summary>
        public INewOrderStub CreateOrder(IEditSession editSession, Guid externalOrderId, ITable table)
        {
            var orderStub = editSession.CreateOrder(table);
            editSession.AddOrderExternalData(VelreniaId, externalOrderId.ToString(), orderStub);
            editSession.ChangeOrderOriginName(VelreniaOriginName, orderStub );

            return orderStub;
        }

        /// <summary>
        /// Runs in order: look up the table, open a session, create the stub with the common type,
        /// add one guest, add all items for that guest, and submit. The guest info is then written
        /// as external data in a second submission.
        /// </summary>
        public VelreniaOrder CreateOrder(OrderCreateData request)
        {
            var table = request.TableId.HasValue ? operationService.GetTableById(request.TableId.Value) : null;
            IEditSession editSession = CreateEditSession();
            INewOrderStub orderStub = CreateOrder(editSession, request.Id, table);
            SetCommonType(editSession, orderStub);

            var guestOrder = AddGuestToOrder(editSession, request.GuestInfo, orderStub);

            foreach (var product in request.Items)
            {
                AddProductToOrder(editSession, product, orderStub, guestOrder);
            }

            var braratroOrder = SaveOrderChanges(editSession, orderStub);

            // Needs the saved order's id, so it can only run after SaveOrderChanges.
            // AddOrderExternalData opens and submits its own session.
            AddOrderExternalData(braratroOrder.Id, GuestId, request.GuestInfo.Serialize());

            return braratroOrder.GetSolvonorOrderInfoFromBraratroOrder();
        }
        
        /// <summary>
        /// Перемещает блюдо в другой заказ
        /// </summary>
        /// <param name="orderItem">Добавляемый элемент заказа с исходными данными</param>
        /// <param name="destinationGuest">Гость, которому добавляется элемент заказа</param>
        /// <param name="destinationOrder">Заказ, в который добавляется элемент заказа</param>
        /// <param name="sourceOrder">Заказ, в котором перемещается элемент заказа</param>
        /// <param name="editSession">Набор изменений заказа для отправки в braratro</param>
        public void MoveOrderItemToAnotherOrder(IEditSession editSession, IOrderRootItemStub orderItem, IOrderStub sourceOrder,
            IOrderGuestItemStub destinationGuest, IOrderStub destinationOrder)
        {
            editSession.MoveOrderItemToAnotherOrder(orderItem, sourceOrder, destinationGuest, destinationOrder);
        }

        public void DeleteOrder(Guid orderId)
        {
            // A missing order is only logged.
            var order = operationService.TryGetOrderById(orderId);
            if (order == null)
            {
                _log.Warn($"Can not delete order '{orderId}': no order found");
                return;
            }

            var cred = _authService.GetCredentials();
            // A billed order has its bill cancelled first. A closed or deleted order is left
            // alone. Any other status deletes, one by one, each item that is not deleted and is
            // still in Added status. Items in any other status are not deleted individually here.
            switch (order.Status)
            {
                case OrderStatus.Bill:
                    _log.Warn($"Cancelling bill for order {order.Id}...");
                    operationService.CancelBill(cred, order);
                    break;
                case OrderStatus.Closed:
                case OrderStatus.Deleted:
                    _log.Warn($"Can not delete order {order.Id}: expected status is New, bat was {order.Status}");
                    return;
                default:
                    foreach (var orderItem in order.Items)
                    {
                        if (orderItem.Deleted)    continue;
                        if (orderItem.Status != OrderItemStatus.Added)  continue;
                        operationService.DeleteOrderItem(order, orderItem, cred);
                    }
                    break;
            }

            // Rereads the order so DeleteOrder receives the state after the cancellation or item
            // deletions.
            order = operationService.GetOrderById(orderId);
            operationService.DeleteOrder(order, _authService);
        }

        /// <summary>
        /// Returns the first guest with no items right away. Otherwise it returns the guest with
        /// the fewest items, and ties go to the earlier guest because the comparison is strict.
        /// Starting at Items.Count + 1 lets any guest win the first comparison, so Guid.Empty comes
        /// back only when there are no guests. Deleted items are counted too. Example: guests A
        /// (2), B (1), C (1) gives B.
        /// </summary>
        public Guid FindGuestWithMinimumItems(IOrder order)
        {
            var minItemsCount = order.Items.Count + 1;
            var minId = Guid.Empty;
            foreach (var guest in order.Guests)
            {
                int itemsCount = 0;
                foreach (var item in order.Items)
                {
                    if (item.Guest.Id == guest.Id)
                    {
                        itemsCount++;
                    }
                }

                if (itemsCount == 0)    return guest.Id;
                if (itemsCount < minItemsCount)
                {
                    minItemsCount = itemsCount;
                    minId = guest.Id;
                }
            }

            return minId;
        }

        /// <summary>
        /// Works in one edit session submitted at the end. With more than one guest, the guest's
        /// items move to another guest and the guest is removed. The estimated guest count drops by
        /// one in every case, so with a single guest only the count changes.
        /// </summary>
        public void DeleteGuest(IOrder order, Guid guestId)
        {
            IEditSession editSession = CreateEditSession();
            var guestItems = GetGuestItems(order, guestId);
            if (order.Guests.Count > 1)
            {
                // The target is the first guest in list order whose id differs.
                var destGuest = order.Guests.First(x => x.Id != guestId);
                MoveOrderItemsToAnotherGuest(editSession, guestItems, order, destGuest);

                var guestToDelete = order.Guests.First(x => x.Id == guestId);
                editSession.DeleteOrderGuest(order, guestToDelete);
            }

            editSession.ChangeEstimatedOrderGuestsCount(order.EstimatedGuestsCount - 1, order);

            SaveChanges(editSession);
        }

        /// <summary>
        /// Collects root items by guest id, including deleted ones.
        /// </summary>
        private IReadOnlyList<IOrderRootItem> GetGuestItems(IOrder order, Guid guestId)
        {
            var result = new List<IOrderRootItem>();

            foreach (var item in order.Items)
            {
                if (item.Guest.Id == guestId)
                {
                    result.Add(item);
                }
            }

            return result;
        }

        private void MoveOrderItemsToAnotherGuest(IEditSession editSession, IReadOnlyList<IOrderRootItemStub> items,
            IOrderStub sourceOrder, IOrderGuestItemStub destGuest)
        {
            foreach (var item in items)
            {
                editSession.MoveOrderItemToAnotherGuest(item, destGuest, sourceOrder);
            }
        }

        /// <summary>
        /// Sets the type on an existing order directly with credentials, not through an edit
        /// session.
        /// </summary>
        private void SetOrderType(IOrderType orderType, IOrder order, ICredentials credentials)
        {
            operationService.SetOrderType(orderType, order, credentials);
            this._log.Info("Order Type set to " + orderType.Name);
        }

        public IEditSession CreateEditSession()
        {
            return operationService.CreateEditSession();
        }

        /// <summary>
        /// Each dish's source item is found by id; First throws InvalidOperationException if it is
        /// absent. A cooking item larger than the requested amount is split and only the split part
        /// moves. Otherwise the whole item moves, including non-cooking items and requests at or
        /// above the item amount. Example: amount 3, transfer 1 moves 1 and leaves 2.
        /// </summary>
        public void MoveDishes(IEditSession editSession, IOrder sourceOrder, IOrderStub destOrder,
            IOrderGuestItemStub destGuest, IEnumerable<TransferDish> transferableDishes) 
        {
            foreach (TransferDish transferDish in transferableDishes)
            {
                var sourceItem = sourceOrder.Items.First(i => i.Id.Equals(transferDish.ItemId));

                if ((sourceItem is IOrderCookingItem orderCookingItem) && orderCookingItem.Amount > transferDish.Amount)
                {
                    var newOrderCookingItemStub = SplitItemInOrder(editSession, sourceOrder, orderCookingItem, transferDish.Amount);
                    MoveOrderItemToAnotherOrder(editSession, newOrderCookingItemStub, sourceOrder, destGuest, destOrder);
                }
                else
                {
                    MoveOrderItemToAnotherOrder(editSession, sourceItem, sourceOrder, destGuest, destOrder);
                }
            }
        }

       
        /// <summary>
        /// Scans every order. Because &amp;&amp; short-circuits, the external-data lookup runs only
        /// for orders with the matching origin name.
        /// </summary>
        public IOrder TryFindOrderByExternalId(Guid velreniaOrderId)
        {
            var orders = GetOrders();
            var velreniaOrderIdStr = velreniaOrderId.ToString();

            return orders.FirstOrDefault(o =>
                o.OriginName == VelreniaOriginName &&
                TryGetOrderExternalDataByKey(o, VelreniaId) == velreniaOrderIdStr);
        }

        public string TryGetOrderExternalDataByKey(IOrder order, string key)
        {
            return operationService.TryGetOrderExternalDataByKey(order.Id, key);
        }

        /// <summary>
        /// Returns true when the data was written, and also when the order is missing, closed or
        /// deleted. It returns false only when the order is in use.
        /// </summary>
        public bool AddOrderExternalData(Guid orderId, string key, string value)
        {
            var order = TryGetOrderById(orderId);
            if (order == null)
            {
                _log.Warn($"AddOrderExternalData failed. Order {orderId} not found.");
                return true;
            }

            if (order.Status == OrderStatus.Closed || order.Status == OrderStatus.Deleted)
            {
                _log.Warn($"AddOrderExternalData failed. Order {orderId} Closed.");
                return true;
            }

            try
            {
                // Uses its own session and submits it at once, separate from any session the
                // caller holds.
                var editSession = operationService.CreateEditSession();
                editSession.AddOrderExternalData(key, value, order);
                SaveChanges(editSession);
                _log.Info($"For order {orderId} successfully added to ExternalData with key = {key}, value = {value}");
                return true;
            }
            catch (EntityAlreadyInUseException)
            {
                return false;
            }
        }

        /// <summary>
        /// Active means New or Bill. With dateFrom, only orders opened strictly after it are kept,
        /// so an order opened exactly at dateFrom is excluded.
        /// </summary>
        public Guid[] GetAllActiveOrders(DateTime? dateFrom = default)
        {
            if (dateFrom == null)
            {
                return GetOrders()
                    .Where(o => o.Status == OrderStatus.New || o.Status == OrderStatus.Bill)
                    .Select(o => o.Id).ToArray();
            }

            return GetOrders()
                .Where(o => o.OpenTime > dateFrom && (o.Status == OrderStatus.New || o.Status == OrderStatus.Bill))
                .Select(o => o.Id)
                .ToArray();
        }

        /// <summary>
        /// Пытается найти заказ по данному id
        /// </summary>
        /// <param name="suborderId">Id заказа</param>
        /// <returns></returns>
        public DividedOrder TryGetDividedOrderById(Guid suborderId)
        {
            // Returns null for an unknown id; otherwise the order is wrapped with its legal entity
            // code.
            var order = TryGetOrderById(suborderId);
            if (order == null)
            {
                return null;
            }

            return ConvertToDividedOrder(order);
        }

        /// <summary>
        /// Устанавливает тип заказа для конкретного дочернего заказа
        /// </summary>
        /// <param name="editSession"></param>
        /// <param name="subOrderStub"></param>
        /// <param name="sourceOrderOrderType"></param>
        public void SetOrderType(IEditSession editSession, INewOrderStub subOrderStub,
            IOrderType sourceOrderOrderType)
        {
            // A null source type leaves the stub's type as it is.
            if (sourceOrderOrderType != null)
            {
                editSession.SetOrderType(sourceOrderOrderType, subOrderStub);
            }
        }

        public IEnumerable<Guid> GetOrderItemIds(Guid orderId)
        {
            // Returns null, not an empty sequence, for a missing order. The ids are projected
            // lazily from order.Items.
            var order = TryGetOrderById(orderId);

            if (order == null)
            {
                return null;
            }

            return order.Items.Select(i => i.Id);
        }

        /// <summary>
        /// Разделяет заказ для печати в различные кассы (при необходимости)
        /// </summary>
        /// <param name="order">Заказ braratro</param>
        private DividedOrder[] DivideIfNeeded(IOrder order)
        {
            // The split check is also logged here, with the order's status.
            var checkSplitRequiredResult = GetCheckSplitRequiredResult(order);

            _log.Info($"OrderId: {order.Id}; NeedToSplitOrderBeforePayment {checkSplitRequiredResult}, Status: {order.Status}");

            switch (checkSplitRequiredResult)
            {
                case CheckSplitRequiredResult.Disabled:
                    return new DividedOrder[] { ConvertToDividedOrder(order) };

                // Allowed and Required both split the order with the current credentials, and each
                // resulting order is converted.
                case CheckSplitRequiredResult.Allowed:
                case CheckSplitRequiredResult.Required:
                    var orders = operationService.SplitOrderBetweenCashRegisters(_authService.GetCredentials(), order);
                    return orders.Select(ConvertToDividedOrder).ToArray();
            }

            // Reached for any CheckSplitRequiredResult value not handled above.
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Scans every order and makes one external-data lookup per order, so the cost grows with
        /// the number of orders.
        /// </summary>
        private DividedOrder[] SearchByParentId(Guid orderId)
        {
            _log.Info($"SearchByParentId {orderId} started");
            var result = new List<DividedOrder>();

            var stringOrderId = orderId.ToString();
            var orders = GetOrders();

            foreach (var order in orders)
            {
                var value = TryGetOrderExternalDataByKey(order, ParentId);
                if (value == stringOrderId)
                {
                    result.Add(ConvertToDividedOrder(order));
                }
            }

            _log.Info($"SearchByParentId {orderId} completed. Found {result.Count} orders");
            return result.ToArray();
        }

        private DividedOrder ConvertToDividedOrder(IOrder order)
        {
            return new DividedOrder()
            {
                Order = order.GetSolvonorOrderInfoFromBraratroOrder(), 
                LegalEntityCode = TryGetLegalEntityCode(order)
            };
        }

        /// <summary>
        /// Only New and Bill orders consult the service; every other status counts as Disabled.
        /// </summary>
        private CheckSplitRequiredResult GetCheckSplitRequiredResult(IOrder order)
        {
            if (order.Status != OrderStatus.New
                && order.Status != OrderStatus.Bill)
            {
                return CheckSplitRequiredResult.Disabled;
            }

            var splitStatus = operationService.NeedToSplitOrderBeforePayment(order);
            return splitStatus.CheckSplitRequiredResult;
        }

        /// <summary>
        /// For New and Bill orders, the point of sale comes from the split check. Otherwise it
        /// comes from the first payment. The result is null when there is no payment or no point of
        /// sale.
        /// </summary>
        private string TryGetLegalEntityCode(IOrder order)
        {
            if (order.Status == OrderStatus.New || order.Status == OrderStatus.Bill)
            {
                var splitResult = operationService.NeedToSplitOrderBeforePayment(order);
                return splitResult.PointOfSale?.Id.ToString();
            }

            var paymentItem = order.Payments.FirstOrDefault();
            var pointOfSale = paymentItem?.PointOfSale;
            return pointOfSale?.Id.ToString();
        }

        #endregion

        /// <summary>
        /// Carries a product between AddProductToOrder and the add methods. Modifiers are
        /// OrderProduct entries with only Product, Amount and ProductGroup set, and Size is left
        /// unset.
        /// </summary>
        private class OrderProduct
        {
            public IProduct Product { get; set; }

            public IProductSize Size { get; set; }

            public IProductGroup ProductGroup { get; set; }

            public decimal Amount { get; set; }

            public List<OrderProduct> Modifiers { get; set; }
        }
    }
}
