/*
 * Checks how a cash-register order becomes the service's order DTO, how an order is picked for a
 * check-in request, and how order status changes turn into server calls. The conversion tests put
 * the test object in place of the static FrontEntitiesConverter.Operations, so the discounts they
 * add reach the converter, and Dispose puts the old service back. The finder tests act as
 * repository, screen and terminal, and they record each table number the repository is asked for.
 * The observer tests keep the timer callback and run it by hand, and Back records each server call
 * and can make calls fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Organization.Sections;
using Brarovo.Front.Api.V6Preview4.Data.Payments;
using Brarovo.Front.Api.V6Preview4.Data.Security;
using BrarovoFront;
using DalroFen.ApiClients.Solvonor;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Converters;
using DalroFen.Observers;
using DalroFen.Repositories;
using DalroFen.Services;
using Xunit;

namespace DalroFen.Tests
{
    /// <summary>Задача 6: заказ кассы в заказ сервиса. FrontEntitiesConverter.Operations is static.</summary>
    [Collection("PluginContext")]
    public class OrderConversionTests : IDisposable
    {
        /// <summary>
        /// Keeps the converter's static operation service from before the test so Dispose can put
        /// it back; tests in the same PluginContext collection don't run in parallel, so none of
        /// them sees the swap.
        /// </summary>
        private readonly IOperationService saved = FrontEntitiesConverter.Operations;
        /// <summary>
        /// Each entry is one applied discount, read by the converter through
        /// GetOrderAppliedDiscounts; the same order item may appear in several entries.
        /// </summary>
        private readonly List<IAppliedDiscountItem> discounts = new List<IAppliedDiscountItem>();

        /// <summary>
        /// Served.Service wraps this object, so GetOrderAppliedDiscounts below answers the
        /// converter's discount lookups.
        /// </summary>
        public OrderConversionTests() => FrontEntitiesConverter.Operations = Served.Service<IOperationService>(this);

        public void Dispose() => FrontEntitiesConverter.Operations = saved;

        /// <summary>
        /// Ignores the order and returns the same list, so any order converted in a test sees every
        /// discount added by Discount.
        /// </summary>
        public IReadOnlyList<IAppliedDiscountItem> GetOrderAppliedDiscounts(IOrder order) => discounts;

        /// <summary>
        /// Adds one discount entry that maps item ids to sums; tests expect a positive sum back as
        /// Discount, a negative one as Extracharge, and ids outside the order to be ignored.
        /// </summary>
        private void Discount(params (Guid Item, decimal Sum)[] sums) =>
            discounts.Add(Served.Entity<IAppliedDiscountItem>(null, ("DiscountSumByOrderItemId", sums.ToDictionary(s => s.Item, s => s.Sum))));

        /// <summary>
        /// A New order with only the given root items, which is enough for the tests that read
        /// Items.
        /// </summary>
        private static IOrder Order(params IOrderRootItem[] items) =>
            Served.Entity<IOrder>(null, ("Items", items.ToList()), ("Status", OrderStatus.New));

        /// <summary>
        /// Every product gets the same category, so ProductCategory has a known value; number stays
        /// null unless given.
        /// </summary>
        private static IProduct Product(string name, string number = null) =>
            Served.Entity<IProduct>(null, ("Name", name), ("Number", number), ("Category", Served.Entity<IProductCategory>(null, ("Name", "Кухня"))));

        /// <summary>
        /// Amount is 1 and ResultSum equals cost, so a modifier's sum is just its cost; tests
        /// expect a deleted modifier to be left out.
        /// </summary>
        private static IOrderModifierItem Modifier(string name, decimal cost, bool deleted = false) =>
            Served.Entity<IOrderModifierItem>(null, ("Id", Guid.NewGuid()), ("Product", Product(name)), ("Amount", 1m),
                ("Cost", cost), ("ResultSum", cost), ("Deleted", deleted));

        /// <summary>
        /// Components carry a 10% tax, which the compound item reports; result is the component's
        /// sum after discount.
        /// </summary>
        private static IOrderCompoundItemComponent Component(string name, decimal cost, decimal result, params IOrderModifierItem[] modifiers) =>
            Served.Entity<IOrderCompoundItemComponent>(null, ("Id", Guid.NewGuid()), ("Product", Product(name)), ("Cost", cost),
                ("ResultSum", result), ("TaxPercent", (decimal?)10m), ("Modifiers", modifiers.ToList()));

        /// <summary>
        /// Tests expect only prepayments in New or Processed status to count toward PrepaySum.
        /// </summary>
        private static IPaymentItem Payment(decimal sum, bool prepay, PaymentStatus status) =>
            Served.Entity<IPaymentItem>(null, ("Sum", sum), ("IsPrepay", prepay), ("Status", status));

        [Fact]
        public void Order_gets_number_first_table_waiter_mapped_status_prepay_of_new_and_processed_prepayments_and_bill_time()
        {
            var waiter = Served.Entity<IUser>(null, ("Id", Guid.NewGuid()), ("Name", "Анна"));
            var billTime = new DateTime(2024, 5, 1, 13, 45, 0);
            // Of the five payments only the first two count, so 100 + 20 = 120; the storned and
            // cancelled prepays and the processed non-prepay 500 are left out. Tables 7 and 8 give
            // TableNumber 7, the first one.
            var order = Served.Entity<IOrder>(null, ("Id", Guid.NewGuid()), ("Number", 42), ("Status", OrderStatus.Bill), ("BillTime", (DateTime?)billTime),
                ("Tables", new List<ITable> { Served.Entity<ITable>(null, ("Number", 7)), Served.Entity<ITable>(null, ("Number", 8)) }),
                ("Waiter", waiter), ("Items", new List<IOrderRootItem>()), ("OriginName", "Solvonor"),
                ("Payments", new List<IPaymentItem> { Payment(100m, true, PaymentStatus.Processed), Payment(20m, true, PaymentStatus.New),
                    Payment(300m, true, PaymentStatus.Storned), Payment(400m, true, PaymentStatus.Cancelled), Payment(500m, false, PaymentStatus.Processed) }));

            var dto = order.GetSolvonorOrderInfoFromBraratroOrder();

            Assert.Equal(("42", 7, "Анна", waiter.Id, "Solvonor", VelreniaOrderStatus.Bill), (dto.Number, dto.TableNumber, dto.Waiter, dto.WaiterId, dto.OriginName, dto.Status));
            Assert.Equal(120m, dto.PrepaySum);
            Assert.Equal(new DateTimeOffset(billTime), dto.PrechequeTime);
            Assert.Empty(dto.Items);

            // An order with no waiter, tables, payments or bill time falls back to "Н/Д", an empty
            // id, table 0, zero prepay and no precheque time.
            var bare = Served.Entity<IOrder>(null, ("Status", OrderStatus.New)).GetSolvonorOrderInfoFromBraratroOrder();
            Assert.Equal(("Н/Д", Guid.Empty, 0, 0m), (bare.Waiter, bare.WaiterId, bare.TableNumber, bare.PrepaySum));
            Assert.Null(bare.PrechequeTime);
            // A null order converts to null and does not throw.
            Assert.Null(((IOrder)null).GetSolvonorOrderInfoFromBraratroOrder());

            Assert.Equal(new[] { VelreniaOrderStatus.New, VelreniaOrderStatus.Bill, VelreniaOrderStatus.Closed, VelreniaOrderStatus.Deleted },
                new[] { OrderStatus.New, OrderStatus.Bill, OrderStatus.Closed, OrderStatus.Deleted }.Select(s => s.ToDto()).ToArray());
            // A status value outside the four mapped ones throws and is never passed through
            // silently.
            Assert.Throws<ArgumentOutOfRangeException>(() => ((OrderStatus)9).ToDto());
        }

        [Fact]
        public void Product_item_carries_active_modifiers_and_positive_sums_as_discount_negative_as_extra_charge()
        {
            var sauce = Modifier("Сметана", 30m);
            // Cost 700 is reported as Sum and ResultSum 637 as SumAfterDiscount; the discount
            // entries net to 70 − 7 = 63, the same gap, yet tests expect them reported apart.
            var product = Served.Entity<IOrderProductItem>(null, ("Id", Guid.NewGuid()), ("Product", Product("Борщ", "101")), ("Amount", 2m),
                ("Cost", 700m), ("ResultSum", 637m), ("TaxPercent", (decimal?)20m),
                ("AssignedModifiers", new List<IOrderModifierItem> { sauce, Modifier("Хлеб", 10m, deleted: true) }));
            // A deleted item is dropped, so the output has two items, not three.
            var deleted = Served.Entity<IOrderProductItem>(null, ("Id", Guid.NewGuid()), ("Deleted", true), ("Product", Product("Удалённый")));
            // No product, so name and code fall back to "Н/Д"; its empty modifier list comes out
            // as null rather than an empty array.
            var plain = Served.Entity<IOrderProductItem>(null, ("Id", Guid.NewGuid()), ("Amount", 1m),
                ("AssignedModifiers", new List<IOrderModifierItem>()));
            // The product's 70 and -7 sit in different entries and stay apart as Discount 70 and
            // Extracharge 7; the sauce's 3 goes to its modifier.
            Discount((product.Id, 70m), (sauce.Id, 3m));
            // The 99 on an id that belongs to no item must show up nowhere.
            Discount((product.Id, -7m), (plain.Id, -5m), (Guid.NewGuid(), 99m));

            var items = Order(product, deleted, plain).GetSolvonorOrderInfoFromBraratroOrder().Items;

            Assert.Equal(2, items.Length);
            var borscht = items[0];
            Assert.Equal(("Борщ", "101", "Кухня", 2m, 20m), (borscht.ProductName, borscht.ProductCode, borscht.ProductCategory, borscht.Amount, borscht.TaxPercent));
            Assert.Equal((700m, 637m, 70m, 7m), (borscht.Sum, borscht.SumAfterDiscount, borscht.Discount, borscht.Extracharge));
            // Only the active sauce remains; the deleted bread modifier is left out.
            var modifier = Assert.Single(borscht.Modifiers);
            Assert.Equal((sauce.Id, "Сметана", 30m, 3m, 0m), (modifier.Id, modifier.ProductName, modifier.Sum, modifier.Discount, modifier.Extracharge));

            Assert.Equal((plain.Id, "Н/Д", "Н/Д", 0m, 5m), (items[1].Id, items[1].ProductName, items[1].ProductCode, items[1].Discount, items[1].Extracharge));
            Assert.Null(items[1].Modifiers);
        }

        [Fact]
        public void Compound_item_sums_both_components_with_their_modifiers_and_lists_active_common_modifiers()
        {
            // Primary costs 400 and is discounted to 360, plus cheese at 50.
            var primary = Component("Пицца Маргарита", 400m, 360m, Modifier("Сыр", 50m));
            var secondary = Component("Пицца Пепперони", 450m, 450m);
            var common = Modifier("Борт", 40m);
            // The compound item's name and tax come from its primary component; the deleted common
            // modifier is dropped.
            var pizza = Served.Entity<IOrderCompoundItem>(null, ("Id", Guid.NewGuid()), ("Amount", 1m), ("PrimaryComponent", primary),
                ("SecondaryComponent", secondary), ("CommonModifiers", new List<IOrderModifierItem> { common, Modifier("Соус", 20m, deleted: true) }));
            // A compound item with only a primary component counts just that one; with no common
            // modifiers its Modifiers is null.
            var half = Served.Entity<IOrderCompoundItem>(null, ("Id", Guid.NewGuid()), ("Amount", 1m), ("PrimaryComponent", Component("Пицца", 300m, 300m)));
            // The 1000 on the compound item's own id is ignored and only component ids count, so
            // Discount is 40 + 5 = 45 and the secondary's -15 becomes Extracharge 15.
            Discount((primary.Id, 40m), (secondary.Id, -15m), (pizza.Id, 1000m));
            Discount((secondary.Id, 5m));

            var items = Order(pizza, half).GetSolvonorOrderInfoFromBraratroOrder().Items;

            var item = items[0];
            Assert.Equal((pizza.Id, "Пицца Маргарита", 10m), (item.Id, item.ProductName, item.TaxPercent));
            // Sum is 400 + 50 + 450 = 900 and SumAfterDiscount is 360 + 50 + 450 = 860; the common
            // modifier's 40 is in neither and only appears under Modifiers.
            Assert.Equal((900m, 860m), (item.Sum, item.SumAfterDiscount));
            Assert.Equal((45m, 15m), (item.Discount, item.Extracharge));
            Assert.Equal(new[] { "Борт" }, item.Modifiers.Select(m => m.ProductName));
            Assert.Equal((300m, 300m, 0m), (items[1].Sum, items[1].SumAfterDiscount, items[1].Discount));
            Assert.Null(items[1].Modifiers);
        }

        [Fact]
        public void Service_item_counts_as_one_and_takes_the_discount_of_its_first_period()
        {
            var period = Served.Entity<IOrderServiceItemPeriod>(null, ("Id", Guid.NewGuid()));
            // Amount 3 is reported as 1, while Cost 900 and ResultSum 810 pass through as Sum and
            // SumAfterDiscount.
            var service = Served.Entity<IOrderServiceItem>(null, ("Id", Guid.NewGuid()), ("Product", Product("Аренда бильярда")), ("Amount", 3m),
                ("Cost", 900m), ("ResultSum", 810m), ("Periods", new List<IOrderServiceItemPeriod> { period }));
            var withoutPeriods = Served.Entity<IOrderServiceItem>(null, ("Id", Guid.NewGuid()), ("Cost", 100m), ("ResultSum", 100m));
            // The service's discount comes from its first period's id (90); the 500 on the
            // service's own id is ignored, and an item with no periods gets 0 even though 5 is
            // keyed to its id.
            Discount((period.Id, 90m), (service.Id, 500m), (withoutPeriods.Id, 5m));

            var items = Order(service, withoutPeriods).GetSolvonorOrderInfoFromBraratroOrder().Items;

            Assert.Equal(("Аренда бильярда", 1m, 900m, 810m, 90m), (items[0].ProductName, items[0].Amount, items[0].Sum, items[0].SumAfterDiscount, items[0].Discount));
            Assert.Equal((1m, 0m), (items[1].Amount, items[1].Discount));
        }
    }

    /// <summary>Задача 7: поиск заказа для чекина. The test serves as the repository, the screen and the terminal.</summary>
    public class OrderFinderTests
    {
        /// <summary>
        /// The NFC flow accepts a target equal to either of these ids.
        /// </summary>
        private const string Terminal = "terminal-1", Group = "group-1";
        /// <summary>
        /// Starts with no server time set; one test sets it, which moves the age check onto the
        /// server clock.
        /// </summary>
        private readonly TimeCorrector clock = new TimeCorrector();
        /// <summary>
        /// Each table number passed to the repository, so tests can tell which requests reached it.
        /// </summary>
        private readonly List<int> asked = new List<int>();
        /// <summary>
        /// Returned as it is for any table number; tests set it to null to model a repository with
        /// no answer.
        /// </summary>
        private List<IOrder> orders;

        /// <summary>
        /// Read by the NFC flow as the order on screen.
        /// </summary>
        public IOrder CurrentOrder { get; set; }
        public string TerminalId => Terminal;
        public string TerminalsGroupId => Group;

        public IReadOnlyList<IOrder> GetOrdersByTableNumber(int number)
        {
            asked.Add(number);
            return orders;
        }

        /// <summary>
        /// A new finder on each call, all of them wrapping this object.
        /// </summary>
        private OrderFinder Finder() => new OrderFinder(clock, Served.Service<ICurrentOrderObserver>(this),
            Served.Service<IFrontIntegration>(this), Served.Service<IOrdersRepository>(this));

        /// <summary>
        /// TimeCreated is UTC now minus secondsAgo on the local clock; a null flow is taken as a
        /// table request.
        /// </summary>
        private static CheckinRequest Request(string target, FlowType? flow = null, double secondsAgo = 0) =>
            new CheckinRequest { TargetId = target, FlowType = flow, TimeCreated = DateTime.UtcNow.AddSeconds(-secondsAgo) };

        /// <summary>
        /// Puts the three checked fields in a tuple so each case fits in one Assert.Equal.
        /// </summary>
        private static (IOrder, bool, FaultCode) Find(OrderFinder finder, CheckinRequest request)
        {
            var found = finder.FindOrderByRequest(request);
            return (found.Order, found.WasProcessed, found.FaultReason);
        }

        /// <summary>
        /// Opening time counts back from now, so the smallest minutesAgo is the newest; a null
        /// origin marks an order not from Solvonor.
        /// </summary>
        private static IOrder Order(int minutesAgo, OrderStatus status = OrderStatus.New, bool sessionOpen = true, string origin = null) =>
            Served.Entity<IOrder>(null, ("Id", Guid.NewGuid()), ("Status", status), ("OpenTime", DateTime.Now.AddMinutes(-minutesAgo)), ("OriginName", origin),
                ("Waiter", Served.Entity<IUser>(null, ("IsSessionOpen", sessionOpen))));

        [Fact]
        public void By_table_the_newest_open_order_of_an_open_waiter_session_is_found_preferring_orders_not_from_Solvonor()
        {
            var billed = Order(30, OrderStatus.Bill);
            var solvonor = Order(10, origin: "Solvonor");
            // Expected pick is billed: Bill still counts as open and it beats the older Order(50);
            // the newer Solvonor order is passed over; the closed, deleted, closed-session and
            // waiterless orders are excluded.
            orders = new List<IOrder>
            {
                Order(50), billed, solvonor, Order(5, OrderStatus.Closed), Order(4, OrderStatus.Deleted), Order(3, sessionOpen: false),
                Served.Entity<IOrder>(null, ("Status", OrderStatus.New), ("OpenTime", DateTime.Now)),
            };

            Assert.Equal((billed, false, FaultCode.None), Find(Finder(), Request("7")));
            Assert.Equal(new[] { 7 }, asked);

            // When only Solvonor orders are open, the newest of them wins (10 minutes over 20);
            // early check-in also goes through the table lookup.
            orders = new List<IOrder> { Order(20, origin: "Solvonor"), solvonor, Order(1, OrderStatus.Closed) };
            Assert.Same(solvonor, Finder().FindOrderByRequest(Request("7", FlowType.EarlyCheckin)).Order);
        }

        [Fact]
        public void By_table_without_an_open_order_the_request_waits()
        {
            // A null, empty or closed-only answer leaves the request unprocessed, so it can be
            // tried again later.
            foreach (var found in new[] { null, new List<IOrder>(), new List<IOrder> { Order(1, OrderStatus.Closed) } })
            {
                orders = found;
                Assert.Equal((null, false, FaultCode.None), Find(Finder(), Request("3")));
            }
        }

        [Fact]
        public void Table_requests_fail_when_outdated_by_the_server_clock_without_target_with_a_non_number_target_or_in_another_flow()
        {
            var finder = Finder();

            // These three fail before the repository is asked, since asked ends up holding only
            // two 7s.
            Assert.Equal((null, true, FaultCode.EmptyTargetId), Find(finder, Request("")));
            Assert.Equal((null, true, FaultCode.TableNotFound), Find(finder, Request("стол 7")));
            Assert.Equal((null, true, FaultCode.NotSupported), Find(finder, Request("7", FlowType.Preorder)));

            // The table flow's age limit lies between 590 and 601 seconds.
            Assert.Equal((null, true, FaultCode.Outdated), Find(finder, Request("7", secondsAgo: 601)));
            Assert.Equal((null, false, FaultCode.None), Find(finder, Request("7", secondsAgo: 590)));
            clock.SetServerTime(DateTimeOffset.UtcNow.AddMinutes(-15)); // the server's clock is behind: its fresh request looks old here
            // Fourteen minutes old locally is over the limit, but on a server clock 15 minutes
            // behind the request lies about a minute ahead and is still fresh.
            Assert.Equal((null, false, FaultCode.None), Find(finder, Request("7", secondsAgo: 14 * 60)));
            // Only the 590-second request and the server-clock request reached the repository.
            Assert.Equal(new[] { 7, 7 }, asked);
        }

        [Fact]
        public void Nfc_request_for_this_terminal_or_its_group_gets_the_order_on_screen_and_waits_while_there_is_none()
        {
            var finder = Finder();
            CurrentOrder = Order(1);

            // For NFC the age limit lies between 20 and 31 seconds, far shorter than the table
            // flow's.
            Assert.Equal((CurrentOrder, false, FaultCode.None), Find(finder, Request(Terminal, FlowType.NfcTagsFastFood, secondsAgo: 20)));
            Assert.Equal((CurrentOrder, false, FaultCode.None), Find(finder, Request(Group, FlowType.NfcTagsFastFood)));
            Assert.Equal((null, true, FaultCode.None), Find(finder, Request("terminal-2", FlowType.NfcTagsFastFood))); // ignored, not reported
            Assert.Equal((null, true, FaultCode.Outdated), Find(finder, Request(Terminal, FlowType.NfcTagsFastFood, secondsAgo: 31)));

            CurrentOrder = null;
            // With no order on screen the request waits instead of failing.
            Assert.Equal((null, false, FaultCode.None), Find(finder, Request(Group, FlowType.NfcTagsFastFood)));
            // The NFC flow never looks up tables.
            Assert.Empty(asked);
        }
    }

    /// <summary>Задача 6: смены статуса заказа. The observer reads the static Settings.</summary>
    [Collection("PluginContext")]
    public class OrderStatusObserverTests
    {
        /// <summary>
        /// Records server calls and cache resets for every observer made in a test.
        /// </summary>
        private readonly Back back = new Back();
        /// <summary>
        /// The callback the observer hands to its timer factory; each call runs one sending pass.
        /// </summary>
        private TimerCallback tick;

        /// <summary>
        /// The factory ignores due time and period and only keeps the callback.
        /// </summary>
        private OrderStatusObserver Create() => new OrderStatusObserver(Served.Service<IApiClient>(back), Served.Service<IOrderService>(back),
            (callback, due, period) => { tick = callback; return new NoTimer(); });

        [Fact]
        public void New_after_bill_sends_one_precheque_cancellation_telling_whether_the_plugin_cancelled_the_bill()
        {
            Guid byPlugin = Guid.NewGuid(), byCashier = Guid.NewGuid();
            back.CancelledByPlugin.Add(byPlugin);
            var observer = Create();

            // A repeated Bill counts once, so each order's Bill, Bill, New is expected to give a
            // single cancellation.
            foreach (var id in new[] { byPlugin, byCashier })
            {
                observer.ProceedChanges(id, VelreniaOrderStatus.Bill);
                observer.ProceedChanges(id, VelreniaOrderStatus.Bill);
                observer.ProceedChanges(id, VelreniaOrderStatus.New);
            }
            // The second tick sends nothing new, because each cancellation goes out once.
            tick(null);
            tick(null);

            // Sorting by whether a call names byCashier puts byPlugin's call first, so the order
            // of sends within a tick doesn't matter; SaveGuestCheckins is True only for the order
            // the plugin cancelled.
            Assert.Equal(new[] { $"cancel {byPlugin} True", $"cancel {byCashier} False" }, back.Calls.OrderBy(c => c.Contains(byCashier.ToString())));
            // Each order's cancellation cache entry is reset once its cancellation is sent.
            Assert.Equal(new[] { byPlugin, byCashier }.OrderBy(g => g), back.Reset.OrderBy(g => g));

            // New again without a new Bill sends nothing.
            observer.ProceedChanges(byPlugin, VelreniaOrderStatus.New);
            tick(null);
            Assert.Equal(2, back.Calls.Count);
        }

        [Fact]
        public void Closed_and_deleted_orders_are_sent_while_new_orders_never_billed_send_nothing()
        {
            Guid closed = Guid.NewGuid(), deleted = Guid.NewGuid(), fresh = Guid.NewGuid();
            var observer = Create();

            observer.ProceedChanges(fresh, VelreniaOrderStatus.New);
            observer.ProceedChanges(closed, VelreniaOrderStatus.Bill);
            observer.ProceedChanges(closed, VelreniaOrderStatus.Closed);
            observer.ProceedChanges(deleted, VelreniaOrderStatus.Deleted);
            tick(null);

            // Closed after Bill sends a close and Deleted sends a delete; the New order that was
            // never billed sends nothing.
            Assert.Equal(new[] { $"close {closed}", $"delete {deleted}" }, back.Calls.OrderBy(c => c.StartsWith("delete")));

            observer.ProceedChanges(closed, VelreniaOrderStatus.New); // the bill ended with the close
            tick(null);
            Assert.Equal(2, back.Calls.Count);
            // No cancellation was sent here, so no cache entry is reset.
            Assert.Empty(back.Reset);
        }

        [Fact]
        public void Bill_again_before_the_tick_drops_the_pending_cancellation()
        {
            var id = Guid.NewGuid();
            var observer = Create();

            observer.ProceedChanges(id, VelreniaOrderStatus.Bill);
            observer.ProceedChanges(id, VelreniaOrderStatus.New);
            // Bill again after New drops the pending cancellation, so the tick sends nothing.
            observer.ProceedChanges(id, VelreniaOrderStatus.Bill);
            tick(null);

            Assert.Empty(back.Calls);
        }

        [Fact]
        public void An_event_the_server_did_not_take_is_sent_again_on_the_next_tick()
        {
            var id = Guid.NewGuid();
            var observer = Create();
            // Makes the next server call throw.
            back.Failures = 1;

            observer.ProceedChanges(id, VelreniaOrderStatus.Deleted);
            // The failed call records nothing, and the event stays pending for the next tick.
            tick(null);
            Assert.Empty(back.Calls);
            tick(null);

            Assert.Equal(new[] { $"delete {id}" }, back.Calls);
        }

        /// <summary>The api client and the order service.</summary>
        public sealed class Back
        {
            /// <summary>
            /// Each call that got through, as a short text line such as "cancel {id} True".
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            /// <summary>
            /// Orders for which IsChequeCanceledByPlugin answers true.
            /// </summary>
            public readonly HashSet<Guid> CancelledByPlugin = new HashSet<Guid>();
            public readonly List<Guid> Reset = new List<Guid>();
            /// <summary>
            /// How many of the coming calls throw before any call is recorded.
            /// </summary>
            public int Failures;

            private void Call(string call)
            {
                // Post-decrement: with Failures at 1, the first call sees 1, throws and leaves 0;
                // the next sees 0, is recorded and leaves -1; later calls also succeed.
                if (Failures-- > 0)
                    throw new InvalidOperationException("server unavailable");
                Calls.Add(call);
            }

            public void SendPrechequeCancellation(Guid orderId, UpdateOrderPrechequeTime time)
            {
                // A cancellation carries no precheque time; its flag for keeping guest check-ins
                // goes into the recorded line.
                Assert.Null(time.PrechequeTime);
                Call($"cancel {orderId} {time.SaveGuestCheckins}");
            }

            public void SendOrderDelete(Guid orderId) => Call($"delete {orderId}");
            public void SendOrderClose(Guid orderId) => Call($"close {orderId}");
            public bool IsChequeCanceledByPlugin(Guid orderId) => CancelledByPlugin.Contains(orderId);
            public void ResetChequeCancellationCache(Guid orderId) => Reset.Add(orderId);
        }

        private sealed class NoTimer : ITimer
        {
            public void Dispose() { } // the tests tick themselves
        }
    }
}
