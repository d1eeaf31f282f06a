/*
 * Tests the rules behind the order commands in nested classes, one per area. OrdersOnPos runs the
 * real OrdersRepository and processors against a Front loaded from a fresh copy of front.json.
 * DishTransfers checks the pure transfer helpers on a fixed item list. PaymentRules drives
 * SolvonorPaymentService and OperationServiceAdapter over the same kind of Front.
 * CommandProcessors wires each processor to Back, which records each call in Calls, keeps
 * confirmations in Confirmed and throws Fail from the methods that go through Do. Server and Back
 * are handed to the code under test through Served.Service<T> where an interface is needed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Organization.Sections;
using Brarovo.Front.Api.V6Preview4.Data.Payments;
using Brarovo.Front.Api.V6Preview4.Data.Security;
using Brarovo.Front.Api.V6Preview4.Exceptions;
using BrarovoFront;
using DalroFen.ApiClients.Solvonor;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.BrarovoApi;
using DalroFen.BrarovoApi.Extensions;
using DalroFen.Contracts.Payments;
using DalroFen.Converters;
using DalroFen.Exceptions;
using DalroFen.Helpers;
using DalroFen.Repositories;
using DalroFen.Services;
using Newtonsoft.Json;
using Xunit;

namespace DalroFen.Tests
{
    /// <summary>Задачи 9-13: rules of the order commands from the service (nested classes for the filter by this file's name).</summary>
    public static class OrderCommandRulesTests
    {
        /// <summary>Задачи 9-11 on the POS stand-in in process under the real OrdersRepository. FrontEntitiesConverter.Operations is static.</summary>
        [Collection("PluginContext")]
        public class OrdersOnPos : IDisposable
        {
            /// <summary>
            /// A fresh temp folder per test instance, so each test works on its own copy of
            /// front.json and Dispose can remove it.
            /// </summary>
            private readonly string home = Path.Combine(Path.GetTempPath(), "dalrofen-rules-" + Guid.NewGuid().ToString("N"));
            /// <summary>
            /// The static Operations is saved here and put back in Dispose, because the constructor
            /// overwrites it and other tests in the collection read the same static.
            /// </summary>
            private readonly IOperationService saved = FrontEntitiesConverter.Operations;
            private readonly Server server = new Server();
            private readonly Front front;
            private readonly IOperationService operations;
            private readonly OrdersRepository repository;

            public OrdersOnPos()
            {
                front = CommandRulesFront.Start(home);
                // The repository and the converters then both see this Front's operations.
                FrontEntitiesConverter.Operations = operations = Served.Service<IOperationService>(front.Operations);
                repository = new OrdersRepository(Served.Service<IAuthService>(server), operations, NullLogger.Instance);
            }

            public void Dispose()
            {
                FrontEntitiesConverter.Operations = saved;
                CommandRulesFront.Remove(home);
            }

            /// <summary>
            /// Modifiers stays null rather than empty when none are given.
            /// </summary>
            private OrderItem Item(string number, decimal amount, params OrderItem[] modifiers) =>
                new OrderItem { ExternalId = front.Product(number).Id, Amount = amount, Modifiers = modifiers.Length == 0 ? null : modifiers };

            private VelreniaOrder Create(params OrderItem[] items) =>
                repository.CreateOrder(new OrderCreateData { Id = Guid.NewGuid(), GuestInfo = new GuestInfo { Id = Guid.NewGuid(), Name = "Ольга" }, Items = items });

            /// <summary>
            /// The second argument is passed as null; the semaphore is built over the same
            /// repository.
            /// </summary>
            private OrderService Service() => new OrderService(repository, null, new SyncSemaphore(repository));

            /// <summary>
            /// Two pizzas with modifiers 303 x1, 304 x2 and 302 x1 give two compound items. Each
            /// has Сыр x1 as a common modifier and Оливки x2 on its primary component, and 302
            /// appears on neither. The amounts are per unit, not multiplied by 2.
            /// </summary>
            [Fact]
            public void Compound_product_gives_a_compound_item_per_unit_with_common_modifiers_on_it_splittable_ones_on_its_primary_component_and_others_dropped()
            {
                Create(Item("401", 2, Item("303", 1), Item("304", 2), Item("302", 1)));
                var pizzas = front.Orders.Single().Items.Cast<IOrderCompoundItem>().ToList();
                Assert.Equal(2, pizzas.Count);
                Assert.All(pizzas, pizza => Assert.Equal(("Пицца Маргарита", "Сыр x1", "Оливки x2"), (pizza.PrimaryComponent.Product.Name,
                    string.Join(", ", pizza.CommonModifiers.Select(m => $"{m.Product.Name} x{m.Amount:0}")),
                    string.Join(", ", pizza.PrimaryComponent.Modifiers.Select(m => $"{m.Product.Name} x{m.Amount:0}")))));
            }

            [Fact]
            public void Size_is_the_one_the_scale_modifier_names_else_the_only_one_else_the_scale_default_else_the_cheapest_and_is_no_modifier()
            {
                var scale = front.Product("201").Scale;
                var (small, large) = (front.Scales[scale][0], front.Scales[scale][1]);
                // The coffee names the large size through a modifier in the scale's group, plus
                // the ordinary modifier 302.
                var coffee = Item("201", 1, new OrderItem { ExternalId = large.Id, ParentGroupId = scale.Id, Amount = 1 }, Item("302", 1));
                Assert.Same(large, coffee.GetProductSize(operations));
                // The size modifier is not returned as a modifier; only 302 is.
                Assert.Equal(new[] { front.Product("302").Id }, coffee.GetModifiersForBraratroProduct(front.Product("201")).Select(m => m.ExternalId));
                Assert.Empty(Item("201", 1).GetModifiersForBraratroProduct(front.Product("201")));
                // Without a size modifier, the scale's default size is chosen.
                Served.Of(scale)["DefaultSize"] = large;
                Assert.Same(large, Item("201", 1).GetProductSize(operations));
                Served.Of(scale)["DefaultSize"] = null;
                // With no default and the list reversed, so large comes first, small is still
                // chosen because it is the cheapest.
                front.Scales[scale].Reverse(); // the cheapest, not the first
                Assert.Same(small, Item("201", 1).GetProductSize(operations));
                // The coffee names large, which is now gone, so the only remaining size, small, is
                // used.
                front.Scales[scale].Remove(large);
                Assert.Same(small, coffee.GetProductSize(operations));
                // With no sizes left, and for a product without a scale (101), the size is null.
                front.Scales[scale].Clear();
                Assert.Null(coffee.GetProductSize(operations));
                Assert.Null(Item("101", 1).GetProductSize(operations));
            }

            [Fact]
            public void Sub_order_asking_for_more_of_a_dish_than_the_source_holds_is_an_error_and_moves_nothing()
            {
                // The source holds 3 of 101 and 1 of 201, and the request asks for 4 of 101.
                var source = Create(Item("101", 3), Item("201", 1));
                var data = new SubOrderCreateData
                {
                    SubOrderId = Guid.NewGuid(), GuestInfo = new GuestInfo { Id = Guid.NewGuid() }, SubOrderItems = new[] { new SubOrderItem { ProductCode = "101", Amount = 4 } },
                };
                var processor = new CreateSubOrderProcessor(Served.Service<IApiClient>(server), new TimeCorrector(), Service(), new WarnOrders(null));
                // true means the request is handled and will not be retried. The failure goes into
                // the confirmed result instead.
                Assert.True(processor.ProcessRequest(new OrderRequest { OrderId = source.Id, TimeCreated = DateTime.UtcNow, CommandData = JsonConvert.SerializeObject(data) }));
                var result = Assert.IsType<SubCreateResult>(Assert.Single(server.Confirmed));
                Assert.Equal(OrderRequestStatus.Error, result.Status);
                Assert.Contains("Too many product", result.Message);
                // Nothing is moved: the source still holds 3 and 1, and no second order exists.
                Assert.Equal(new[] { 3m, 1m }, Assert.Single(front.Orders).Items.Cast<IOrderProductItem>().Select(i => i.Amount));
            }

            [Fact]
            public void Deleting_an_order_the_POS_does_not_have_only_warns_and_is_confirmed_rather_than_retried_forever()
            {
                var processor = new DeleteOrderProcessor(Served.Service<IApiClient>(server), new TimeCorrector(), Service());
                // An unknown order id is confirmed as Success, so the request is not sent again.
                Assert.True(processor.ProcessRequest(new OrderRequest { OrderId = Guid.NewGuid(), TimeCreated = DateTime.UtcNow }));
                Assert.Equal(RequestStatus.Success, Assert.IsType<DeleteResult>(Assert.Single(server.Confirmed)).Status);
            }

            /// <summary>The auth service and the api client.</summary>
            public sealed class Server
            {
                /// <summary>
                /// Holds every confirmation the processors send, in order; the asserts read it with
                /// Assert.Single.
                /// </summary>
                public readonly List<object> Confirmed = new List<object>();
                public ICredentials GetCredentials() => Served.Entity<ICredentials>();
                public void ConfirmSubOrderCreation(Guid orderId, SubCreateResult result) => Confirmed.Add(result);
                public void ConfirmOrderDelete(DeleteResult result) => Confirmed.Add(result);
            }
        }

        /// <summary>Задача 10: which items go to the guest's sub-order.</summary>
        public class DishTransfers
        {
            /// <summary>
            /// Small and Big are two positions of the same code 101, and Tea is the position of
            /// code 202.
            /// </summary>
            private static readonly Guid Big = Guid.NewGuid(), Small = Guid.NewGuid(), Tea = Guid.NewGuid();

            /// <summary>
            /// Code 101 has 1 + 3 = 4 units over two positions. The tea's only sum is its
            /// modifier's 30, and item 999 has no sum at all.
            /// </summary>
            private static readonly VelreniaOrderItem[] Source =
            {
                new VelreniaOrderItem { Id = Small, ProductCode = "101", Amount = 1, SumAfterDiscount = 350 },
                new VelreniaOrderItem { Id = Big, ProductCode = "101", Amount = 3, SumAfterDiscount = 1050 },
                new VelreniaOrderItem { Id = Tea, ProductCode = "202", Amount = 2, Modifiers = new List<VelreniaOrderItem> { new VelreniaOrderItem { SumAfterDiscount = 30 } } },
                new VelreniaOrderItem { Id = Guid.NewGuid(), ProductCode = "999", Amount = 1 }, // free of charge
            };

            private static SubOrderItem Dish(string code, decimal amount, Guid position = default) =>
                new SubOrderItem { ProductCode = code, Amount = amount, ProductPositionId = position };

            /// <summary>
            /// Returns each transfer as a pair of position id and amount, in the order produced.
            /// </summary>
            private static (Guid, decimal)[] Transfer(params SubOrderItem[] dishes) =>
                Source.ComputeTransferableDishes(dishes).Select(d => (d.ItemId, d.Amount)).ToArray();

            private static bool Whole(params SubOrderItem[] dishes) => TransferDishHelper.IsContainSameProducts(Source, dishes);

            [Fact]
            public void Dishes_by_code_come_from_the_largest_items_first_and_by_position_from_that_item_whatever_its_code()
            {
                // Taking 2 by code comes wholly from Big, the larger position.
                Assert.Equal(new[] { (Big, 2m) }, Transfer(Dish("101", 2)));
                // 3.5 takes all 3 of Big, then the remaining 0.5 from Small.
                Assert.Equal(new[] { (Big, 3m), (Small, 0.5m) }, Transfer(Dish("101", 3.5m)));
                // The second dish sees what the first already took: after Big's 3 units are gone,
                // the 1 comes from Small.
                Assert.Equal(new[] { (Big, 3m), (Small, 1m) }, Transfer(Dish("101", 3), Dish("101", 1)));
                // A position id wins over the code, so Tea is taken even though its dish names
                // another code.
                Assert.Equal(new[] { (Small, 1m), (Tea, 1m) }, Transfer(Dish("101", 1, Small), Dish("другой код", 1, Tea)));
            }

            [Fact]
            public void Moving_more_than_present_or_an_unknown_position_is_an_invalid_command()
            {
                // 4.5 exceeds the 4 units of 101.
                Assert.Throws<InvalidItemsAmountException>(() => Transfer(Dish("101", 4.5m)));
                // Small holds only 1, so asking it for 2 fails, even though Big has room.
                Assert.Throws<InvalidItemsAmountException>(() => Transfer(Dish("101", 2, Small)));
                Assert.Throws<InvalidItemsAmountException>(() => Transfer(Dish("101", 1, Guid.NewGuid())));
                // A null dish list throws ArgumentNullException rather than returning nothing.
                Assert.Throws<ArgumentNullException>(() => Source.ComputeTransferableDishes(null));
            }

            [Fact]
            public void Sub_order_is_the_whole_order_when_it_takes_by_code_at_least_every_dish_with_a_sum()
            {
                // By code, 101 totals 4 and 202 asks 5, which is at least the 2 present. The extra
                // 303 does not matter, and 999 needs no cover because it has no sum.
                Assert.True(Whole(Dish("101", 3), Dish("101", 1), Dish("202", 5), Dish("303", 1)));
                // Only 3 of the 4 units of 101 are taken, so this is not the whole order.
                Assert.False(Whole(Dish("101", 3), Dish("202", 2)));
                Assert.False(Whole(Dish("101", 4))); // the tea has a paid modifier
                // An empty or null list is never the whole order.
                Assert.False(Whole());
                Assert.False(Whole(null));
            }
        }

        /// <summary>Задачи 9 и 12: the service's payments on the POS order through the adapters over the POS stand-in.</summary>
        public class PaymentRules : IDisposable
        {
            private readonly string home = Path.Combine(Path.GetTempPath(), "dalrofen-rules-" + Guid.NewGuid().ToString("N"));
            private readonly Front front;
            private readonly OperationServiceAdapter adapter;
            private readonly SolvonorPaymentCollection types;

            public PaymentRules()
            {
                front = CommandRulesFront.Start(home);
                adapter = new OperationServiceAdapter(new BrarovoApiServices(Served.Service<IOperationService>(front.Operations), Served.Entity<ICredentials>()));
                // The collection holds the ids of the card, bonus and cash payment types from
                // front.json, in that order.
                types = new SolvonorPaymentCollection(Type("Карта Velrenia").Id, Type("Бонусы Velrenia").Id, Type("Наличные").Id);
            }

            public void Dispose() => CommandRulesFront.Remove(home);

            private IPaymentType Type(string name) => front.PaymentTypes.Single(t => t.Name == name);

            /// <summary>
            /// External-capable types are added as external payments and the others as ordinary
            /// ones, then the session is submitted in one go.
            /// </summary>
            private IOrder Order(params (string Type, decimal Sum)[] payments)
            {
                var session = new EditSession(front);
                var order = (IOrder)session.CreateOrder(new ITable[0], null);
                foreach (var (name, sum) in payments)
                    if (Type(name).CanBeExternalProcessed) session.AddExternalPaymentItem(sum, false, null, Type(name), order);
                    else session.AddPaymentItem(sum, null, Type(name), order);
                front.Pos.Submit(session);
                return order;
            }

            private static IEnumerable<(string, decimal, bool, PaymentStatus)> Payments(IOrder order) =>
                order.Payments.Select(p => (p.Type.Name, p.Sum, p.IsExternal, p.Status));

            [Fact]
            public void Wallet_codes_name_the_card_bonus_and_cash_types_in_any_case_and_other_codes_must_be_type_ids()
            {
                var other = Guid.NewGuid();
                var ids = new[] { types.CardPaymentTypeId, types.BonusPaymentTypeId, types.CashPaymentTypeId, other };
                // Codes match in any case, and a Guid string is taken as a type id as it stands.
                // "discount" matches neither, so it throws ArgumentException.
                Assert.Equal(ids, new[] { "card", "BONUS", "Cash", other.ToString() }.Select(code => types.GetPaymentId(new PaymentItem { Code = code })));
                Assert.Throws<ArgumentException>(() => types.GetPaymentId(new PaymentItem { Code = "discount" }));
                // GetWalletCode maps back to lower-case codes and returns other ids as strings.
                Assert.Equal(new[] { "card", "bonus", "cash", other.ToString() }, ids.Select(types.GetWalletCode));
            }

            [Fact]
            public void Service_payments_replace_those_of_their_type_as_external_prepayments_with_the_discount_in_bonus_zero_sums_ignored_and_the_guest_phone_as_card()
            {
                var order = Order(("Наличные", 50m), ("Карта Velrenia", 100m));
                var request = new OrderPayment { OrderId = Guid.NewGuid(), ExternalId = order.Id, Guest = new GuestInfo { Phone = "+79991112233" },
                    PaymentItems = new[] { ("CARD", 20050), ("card", 5000), ("bonus", 2000), ("discount", 1000), ("cash", 0) }.Select(p => new PaymentItem { Code = p.Item1, Sum = p.Item2 }).ToList() };
                var service = new SolvonorPaymentService(null, types, adapter, NullLogger.Instance);

                service.UpdatePayments(request);

                // Cash keeps its own 50 as an internal New payment. The card's earlier 100 is
                // replaced by 250.5, and both service payments are external and Processed.
                Assert.Equal(new[] { ("Наличные", 50m, false, PaymentStatus.New), ("Карта Velrenia", 250.5m, true, PaymentStatus.Processed),
                    ("Бонусы Velrenia", 30m, true, PaymentStatus.Processed) }, Payments(order));
                Assert.All(order.Payments.Skip(1), p => Assert.Equal(("+79991112233", true), (((BraratroNetPaymentItemAdditionalData)p.AdditionalData).CardExternalId, p.IsPrepay)));
                // The whole request is stored as JSON in the order's external data under
                // SolvonorPaymentsKey.
                Assert.Equal(JsonConvert.SerializeObject(request), front.Operations.TryGetOrderExternalDataByKey(order.Id, SolvonorPaymentService.SolvonorPaymentsKey));
                // GetActualPayments reports hundredths again, with the existing cash 50 shown as
                // 5000.
                Assert.Equal(new[] { "cash: 5000", "card: 25050", "bonus: 3000" }, service.GetActualPayments(order.Id).Select(p => p.ToString()));
            }

            [Fact]
            public void A_payment_without_a_positive_sum_only_removes_the_one_of_its_type_and_internal_only_payments_are_never_external()
            {
                var order = Order(("Карта Velrenia", 100m), ("Бонусы Velrenia", 20m), ("Наличные", 10m));
                // Card at 0 and bonus at -5 only remove the payments of their type. Cash at 40
                // replaces the 10.
                adapter.CreateEditSession(order).AddOrReplacePayments(new[] { new BraratroPayment(types.CardPaymentTypeId, 0m, true, null),
                    new BraratroPayment(types.BonusPaymentTypeId, -5m, true, null), new BraratroPayment(types.CashPaymentTypeId, 40m, true, null) }).Commit();
                Assert.Equal(new[] { ("Наличные", 40m, false, PaymentStatus.New) }, Payments(order)); // cash is never processed externally
                // The bonus comes back as external but New, and onlyInternal makes the card at 70
                // internal.
                adapter.CreateEditSession(order).AddOrReplacePayments(new[] { new BraratroPayment(types.BonusPaymentTypeId, 15m, false, null) }).Commit();
                adapter.CreateEditSession(order).AddOrReplacePayments(new[] { new BraratroPayment(types.CardPaymentTypeId, 70m, true, null) }, onlyInternal: true).Commit();
                Assert.Equal(new[] { ("Бонусы Velrenia", 15m, true, PaymentStatus.New), ("Карта Velrenia", 70m, false, PaymentStatus.New) }, Payments(order).Skip(1));

                // Two card payments in one call leave a single card payment of 30 + 20 = 50.
                adapter.CreateEditSession(order).AddOrReplacePayments(new[] { new BraratroPayment(types.CardPaymentTypeId, 30m, true, null),
                    new BraratroPayment(types.CardPaymentTypeId, 20m, true, null) }).Commit();
                new SolvonorPaymentService(null, types, adapter, NullLogger.Instance).UpdatePayments(
                    new OrderPayment { ExternalId = order.Id, Guest = new GuestInfo(), Discounts = new OrderDiscount() }); // no payment items
                Assert.Equal(new[] { ("Бонусы Velrenia", 15m), ("Карта Velrenia", 50m) }, Payments(order).Skip(1).Select(p => (p.Item1, p.Item2)));
            }
        }

        /// <summary>Задачи 9-13: the command processors' time limits and retries. CreateOrderProcessor reads Settings.</summary>
        [Collection("PluginContext")]
        public class CommandProcessors
        {
            /// <summary>
            /// Each test gets its own Back, so Calls, Messages and Confirmed start empty.
            /// </summary>
            private readonly Back back = new Back();
            private readonly TimeCorrector clock = new TimeCorrector();
            private readonly Guid orderId = Guid.NewGuid(), subId = Guid.NewGuid(), guestId = Guid.NewGuid();
            private readonly IWarnOrders warnings;

            public CommandProcessors() => warnings = new WarnOrders(Served.Service<INotificationsService>(back));

            private IApiClient Api => Served.Service<IApiClient>(back);
            private IOrderService Orders => Served.Service<IOrderService>(back);
            private T[] Sent<T>() => back.Confirmed.OfType<T>().ToArray();

            /// <summary>
            /// A string is passed through unserialized, which is how the tests send unreadable
            /// data, and null leaves CommandData null. minutesAgo moves TimeCreated into the past.
            /// </summary>
            private OrderRequest Request(object data, double minutesAgo = 0, int tryCount = 1) => new OrderRequest
            {
                OrderId = orderId, TryCount = tryCount, TimeCreated = DateTime.UtcNow.AddMinutes(-minutesAgo),
                CommandData = data == null ? null : data as string ?? JsonConvert.SerializeObject(data),
            };

            /// <summary>
            /// Each item's SumAfterDiscount is 100 per unit, so every item counts as paid.
            /// </summary>
            private static VelreniaOrder Order(VelreniaOrderStatus status, params (string Code, decimal Amount)[] items) => new VelreniaOrder
            {
                Id = Guid.NewGuid(), Number = "12", Status = status,
                Items = items.Select(i => new VelreniaOrderItem { ProductCode = i.Code, Amount = i.Amount, SumAfterDiscount = 100 * i.Amount }).ToArray(),
            };

            private OrderCreateData Preorder(TimeSpan? timeout = null) =>
                new OrderCreateData { Id = orderId, Timeout = timeout, GuestInfo = new GuestInfo { Id = guestId }, Items = new OrderItem[0], ShowSuccessNotification = false };

            private OrderPayment Payment => new OrderPayment { ExternalId = orderId, Guest = new GuestInfo { Id = guestId }, PaymentItems = new List<PaymentItem>() };

            private SubOrderCreateData Split(bool print, params (string Code, decimal Amount)[] items) => new SubOrderCreateData
            {
                SubOrderId = subId, GuestInfo = new GuestInfo { Id = guestId }, PrintPrecheque = print,
                SubOrderItems = items.Select(i => new SubOrderItem { ProductCode = i.Code, Amount = i.Amount }).ToArray(),
            };

            private CreateOrderProcessor Creator() =>
                new CreateOrderProcessor(Api, clock, Orders, Served.Service<IUiService>(back), Served.Service<INotificationsService>(back));

            private PayOrderProcessor Payer() => new PayOrderProcessor(Api, Served.Service<IOrderPaymentService>(back), Orders, clock, warnings);
            private CreateSubOrderProcessor Splitter() => new CreateSubOrderProcessor(Api, clock, Orders, warnings);

            [Fact]
            public void Create_order_request_is_outdated_after_its_own_timeout_or_else_after_15_minutes()
            {
                back.Created = Order(VelreniaOrderStatus.New);
                var creator = Creator();
                // A 5-minute timeout sent 6 minutes ago is outdated. Without a timeout, 16 minutes
                // is outdated and 14 is not.
                creator.ProcessRequest(Request(Preorder(TimeSpan.FromMinutes(5)), minutesAgo: 6));
                creator.ProcessRequest(Request(Preorder(), minutesAgo: 16));
                creator.ProcessRequest(Request(Preorder(), minutesAgo: 14));

                Assert.Equal(new[] { OrderRequestStatus.Error, OrderRequestStatus.Error, OrderRequestStatus.Created }, Sent<CreateResult>().Select(r => r.Status).ToArray());
                // The two outdated requests never reach the order service. Only the third makes
                // calls: it first looks for an existing order, then excludes, creates and allows
                // again.
                Assert.Equal(new[] { "find", "exclude " + orderId, "create", "allow " + orderId }, back.Calls);
            }

            [Fact]
            public void Creation_refused_for_bad_data_is_an_error_at_once_while_other_failures_are_rethrown_until_the_twentieth_try()
            {
                var creator = Creator();
                // Both refusals are final: the processor returns true and confirms an Error
                // carrying the exception's message.
                foreach (var refusal in new Exception[] { new ConstraintViolationException("Блюдо неактивно"), new ArgumentException("Нет такого блюда") })
                {
                    back.Fail = refusal;
                    Assert.True(creator.ProcessRequest(Request(Preorder())));
                }
                back.Fail = new InvalidOperationException("Касса недоступна");
                // Any other failure is rethrown so the request is tried again. At try 20 the
                // processor gives up and confirms an Error with the retry count.
                Assert.Throws<InvalidOperationException>(() => creator.ProcessRequest(Request(Preorder(), tryCount: 19)));
                Assert.True(creator.ProcessRequest(Request(Preorder(), tryCount: 20)));

                var texts = new[] { "Блюдо неактивно", "Нет такого блюда", "To many retries (20)" };
                Assert.Equal(texts.Select(t => (OrderRequestStatus.Error, t)), Sent<CreateResult>().Select((r, i) => (r.Status, r.Message.Contains(texts[i]) ? texts[i] : r.Message)));
                // All four create attempts, failed or not, end with an "allow" call.
                Assert.Equal(4, back.Calls.Count(c => c == "allow " + orderId)); // synchronization is allowed again after every attempt
            }

            [Fact]
            public void Pay_request_is_outdated_after_3_minutes_and_may_be_retried_while_unreadable_unknown_and_closed_orders_are_refused()
            {
                var payer = Payer();
                // At 3.1 minutes the request is outdated; the result has NeedRetry true and an
                // empty GuestId, because the data is not read.
                payer.ProcessRequest(Request(Payment, minutesAgo: 3.1));
                payer.ProcessRequest(Request("not json"));
                // At 2.9 minutes the order is looked up, but Found is still null, so the result is
                // OrderNotFound with the guest id.
                payer.ProcessRequest(Request(Payment, minutesAgo: 2.9));
                back.Found = Order(VelreniaOrderStatus.Closed);
                payer.ProcessRequest(Request(Payment));

                Assert.Equal(new[] { (true, PayOrderErrorReason.Outdated, Guid.Empty), (false, PayOrderErrorReason.Deserialize, Guid.Empty),
                    (false, PayOrderErrorReason.OrderNotFound, guestId), (false, PayOrderErrorReason.OrderClosedOrDeleted, guestId) },
                    Sent<PayOrderResult>().Select(r => (r.NeedRetry, r.ErrorReason, r.GuestId)));
                Assert.All(Sent<PayOrderResult>(), r => Assert.False(r.Success));
                // None of the four requests goes past the checks to the payment or order service.
                Assert.Empty(back.Calls);
            }

            [Fact]
            public void Payments_go_on_as_internal_ones_an_order_in_use_waits_with_one_warning_and_other_failures_are_retried_up_to_the_tenth_try()
            {
                back.Found = Order(VelreniaOrderStatus.New);
                var payer = Payer();
                back.Fail = new EntityAlreadyInUseException("Заказ открыт");
                // An order in use returns false so the request waits. It confirms nothing and adds
                // the one warning message.
                Assert.False(payer.ProcessRequest(Request(Payment)));
                back.Fail = new InvalidOperationException("Касса недоступна");
                // Try 10 still rethrows; at try 11 the failure is confirmed with NeedRetry true.
                Assert.Throws<InvalidOperationException>(() => payer.ProcessRequest(Request(Payment, tryCount: 10)));
                Assert.True(payer.ProcessRequest(Request(Payment, tryCount: 11)));
                (back.Fail, back.Billed) = (null, Order(VelreniaOrderStatus.Bill));
                Assert.True(payer.ProcessRequest(Request(Payment)));

                Assert.Equal(new[] { (false, true, guestId), (true, false, guestId) }, Sent<PayOrderResult>().Select(r => (r.Success, r.NeedRetry, r.GuestId)));
                // Every attempt pays with onlyInternal true, and only the successful one goes on
                // to bill the order.
                Assert.Equal(Enumerable.Repeat("pay internal=True", 4).Concat(new[] { "bill " + orderId }), back.Calls);
                Assert.Single(back.Messages);
            }

            [Fact]
            public void Failed_deletion_waits_for_the_next_round_and_a_lost_confirmation_does_not_repeat_a_done_one()
            {
                var deleter = new DeleteOrderProcessor(Api, clock, Orders);
                back.Fail = new InvalidOperationException("Касса недоступна");
                // A failed delete returns false so the request comes again.
                Assert.False(deleter.ProcessRequest(Request(null)));
                (back.Fail, back.ApiDown) = (null, true);
                // The delete succeeds, but the confirmation throws, so no result is recorded and
                // true is returned.
                Assert.True(deleter.ProcessRequest(Request(null)));
                back.ApiDown = false;
                Assert.True(deleter.ProcessRequest(Request(null, minutesAgo: 0.4))); // 24 seconds is not yet outdated

                // Only the last request's confirmation lands, while delete was called on all
                // three.
                Assert.Equal(new[] { RequestStatus.Success }, Sent<DeleteResult>().Select(r => r.Status).ToArray());
                Assert.Equal(3, back.Calls.Count(c => c == "delete"));
            }

            [Fact]
            public void Sub_order_request_is_an_error_after_a_minute_when_unreadable_or_when_the_source_is_unknown_or_deleted()
            {
                var splitter = Splitter();
                // At 1.1 minutes the request is outdated. At 0.9 the age check passes, but Found
                // is null, so the source is unknown.
                splitter.ProcessRequest(Request(Split(false), minutesAgo: 1.1));
                splitter.ProcessRequest(Request("not json"));
                splitter.ProcessRequest(Request(Split(false), minutesAgo: 0.9));
                back.Found = Order(VelreniaOrderStatus.Deleted);
                splitter.ProcessRequest(Request(Split(false)));

                // GuestId is empty for the outdated and unreadable requests and carries the guest
                // once the data is read.
                Assert.Equal(new[] { Guid.Empty, Guid.Empty, guestId, guestId }, Sent<SubCreateResult>().Select(r => r.GuestId));
                Assert.All(Sent<SubCreateResult>(), r => Assert.Equal(OrderRequestStatus.Error, r.Status));
                Assert.Empty(back.Calls);
            }

            [Fact]
            public void Existing_sub_order_is_confirmed_again_and_one_taking_every_paid_dish_bills_the_source_instead_of_splitting_it()
            {
                var (source, existing) = (Order(VelreniaOrderStatus.New, ("101", 2m)), Order(VelreniaOrderStatus.New));
                (back.Found, back.Existing) = (source, existing);
                // The sub-order already exists, so it is confirmed again as Created and nothing is
                // split.
                Splitter().ProcessRequest(Request(Split(true, ("101", 2m))));
                (back.Existing, back.Billed) = (null, new VelreniaOrder { Id = source.Id, Status = VelreniaOrderStatus.Bill });
                // The source holds only the paid 101 x2, and the request takes both units. So the
                // source itself is billed and returned as both NewOrder and SourceOrder, instead
                // of being split.
                Splitter().ProcessRequest(Request(Split(true, ("101", 2m), ("999", 1m))));

                Assert.Equal(new[] { (OrderRequestStatus.Created, existing.Id, VelreniaOrderStatus.New), (OrderRequestStatus.Created, source.Id, VelreniaOrderStatus.Bill) },
                    Sent<SubCreateResult>().Select(r => (r.Status, r.NewOrder.Id, r.SourceOrder.Status)));
                // The guest is set with empty phone and e-mail. Synchronization is allowed again
                // for the sub-order id and then for the source.
                Assert.Equal(new[] { "find", "find", "exclude " + source.Id, "bill " + source.Id, $"guest {guestId}  ", "allow " + subId, "allow " + source.Id }, back.Calls);
            }

            [Fact]
            public void Billed_source_is_unbilled_before_the_split_an_order_in_use_waits_with_one_warning_and_a_refused_split_is_an_error()
            {
                back.Found = Order(VelreniaOrderStatus.Bill, ("101", 2m), ("201", 1m));
                var splitter = Splitter();
                back.Unbilled = false;
                // Unbilling fails, so the processor returns false and confirms nothing.
                Assert.False(splitter.ProcessRequest(Request(Split(false, ("101", 1m)))));
                (back.Unbilled, back.Fail) = (true, new EntityAlreadyInUseException("Заказ открыт"));
                // The split finds the order in use, so the processor waits with the one warning.
                Assert.False(splitter.ProcessRequest(Request(Split(false, ("101", 1m)))));
                back.Fail = new ConstraintViolationException("Заказ закрыт");
                // The refused split is final and is confirmed as Error with no new order.
                Assert.True(splitter.ProcessRequest(Request(Split(false, ("101", 1m)))));
                (back.Fail, back.Created) = (null, Order(VelreniaOrderStatus.New));
                back.Billed = new VelreniaOrder { Id = back.Created.Id, Status = VelreniaOrderStatus.Bill };
                // PrintPrecheque bills the new sub-order, so it comes back in Bill status.
                Assert.True(splitter.ProcessRequest(Request(Split(true, ("101", 1m)))));

                Assert.Equal(new[] { (OrderRequestStatus.Error, (VelreniaOrderStatus?)null), (OrderRequestStatus.Created, VelreniaOrderStatus.Bill) },
                    Sent<SubCreateResult>().Select(r => (r.Status, r.NewOrder?.Status)));
                // Every attempt unbills first and allows the sub-order again, and only the last
                // attempt bills.
                Assert.Equal((4, 4, 1), (back.Calls.Count(c => c == "unbill"), back.Calls.Count(c => c == "allow " + subId), back.Calls.Count(c => c.StartsWith("bill"))));
                Assert.Single(back.Messages);
            }

            [Fact]
            public void Guest_contacts_are_saved_an_order_in_use_waits_with_one_warning_and_failures_are_retried_up_to_the_fifth_try()
            {
                var setter = new SetGuestContactsForOrderProcessor(Api, Orders, warnings) { Log = new LogLines() };
                var contacts = new GuestContactsForOrder { OrderId = orderId, Phone = "+79991112233", Email = "olga@example.com" };
                (back.Found, back.Saved) = (Order(VelreniaOrderStatus.New), false);
                // While SetGuestInfo returns false, the processor returns false so the request is
                // repeated.
                Assert.False(setter.ProcessRequest(Request(contacts)));
                Assert.False(setter.ProcessRequest(Request(contacts)));
                back.Fail = new InvalidOperationException("Касса недоступна");
                // Try 5 still rethrows, while try 6 and the unreadable data both end with true.
                Assert.Throws<InvalidOperationException>(() => setter.ProcessRequest(Request(contacts, tryCount: 5)));
                Assert.True(setter.ProcessRequest(Request(contacts, tryCount: 6)));
                Assert.True(setter.ProcessRequest(Request("not json")));

                Assert.Equal(new[] { false, false }, Sent<SetGuestContactsForOrderResult>().Select(r => r.Success));
                // The contacts carry no guest id, so the guest is saved with Guid.Empty.
                Assert.Equal($"guest {Guid.Empty} +79991112233 olga@example.com", back.Calls[0]);
                Assert.Single(back.Messages);
            }

            /// <summary>The api client, the order and payment services and the notifications.</summary>
            public sealed class Back
            {
                public readonly List<object> Confirmed = new List<object>();
                public readonly List<string> Calls = new List<string>(), Messages = new List<string>();
                public VelreniaOrder Found, Existing, Created, Billed;
                public bool Unbilled = true, Saved = true, ApiDown;
                public Exception Fail;

                /// <summary>
                /// Records the call first, so failed attempts still show in Calls, then throws Fail
                /// when one is set.
                /// </summary>
                private void Do(string call) { Calls.Add(call); if (Fail != null) throw Fail; }
                public void ConfirmOrderCreation(CreateResult result) => Confirmed.Add(result);
                public void ConfirmPayOrder(Guid orderId, PayOrderResult result) => Confirmed.Add(result);
                public void ConfirmSubOrderCreation(Guid orderId, SubCreateResult result) => Confirmed.Add(result);
                public void ConfirmSetGuestContactsForOrder(Guid orderId, SetGuestContactsForOrderResult result) => Confirmed.Add(result);
                /// <summary>
                /// With ApiDown set, the throw happens before Add, so a lost confirmation leaves
                /// Confirmed unchanged.
                /// </summary>
                public void ConfirmOrderDelete(DeleteResult result) => Confirmed.Add(ApiDown ? throw new InvalidOperationException("server unavailable") : result);
                /// <summary>
                /// The lookup by id is not recorded, unlike TryFindOrderByExternalId, which records
                /// "find".
                /// </summary>
                public VelreniaOrder TryGetOrderById(Guid id) => Found;
                public VelreniaOrder TryFindOrderByExternalId(Guid id) { Calls.Add("find"); return Existing; }
                public VelreniaOrder CreateOrder(OrderCreateData data) { Do("create"); return Created; }
                public VelreniaOrder CreateSubOrder(Guid sourceId, SubOrderCreateData data) { Do("split"); return Created; }
                public VelreniaOrder TryBillOrder(Guid id) { Calls.Add("bill " + id); return Billed; }
                /// <summary>
                /// BillOrder and TryBillOrder both record "bill id" and return Billed.
                /// </summary>
                public VelreniaOrder BillOrder(Guid id) => TryBillOrder(id);
                public bool CancelBillOrder(Guid id) { Calls.Add("unbill"); return Unbilled; }
                public void DeleteOrder(Guid id) => Do("delete");
                /// <summary>
                /// The call text includes the guest's id, phone and e-mail, so an empty phone and
                /// e-mail leave two trailing spaces.
                /// </summary>
                public bool SetGuestInfo(Guid id, GuestInfo guest) { Do($"guest {guest.Id} {guest.Phone} {guest.Email}"); return Saved; }
                public void ExcludeOrderFromSynchronization(Guid id) => Calls.Add("exclude " + id);
                public void ExcludeOrderFromSynchronization(VelreniaOrder order) => Calls.Add("exclude " + order.Id);
                public void AllowOrderSynchronization(Guid id) => Calls.Add("allow " + id);
                public void AllowOrderSynchronization(VelreniaOrder order) => Calls.Add("allow " + order.Id);
                public void UpdatePayments(OrderPayment payment, bool onlyInternal) => Do("pay internal=" + onlyInternal);
                public void AddMessage(string message, MessageLevel level) => Messages.Add(level + " " + message);
                public void PlayNotificationSound() { }
            }
        }

        /// <summary>The POS stand-in in process on a copy of the example front.json.</summary>
        private static class CommandRulesFront
        {
            public static Front Start(string home)
            {
                // Walks up from the test output folder until it finds the one that contains
                // "stubs".
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!Directory.Exists(Path.Combine(dir.FullName, "stubs"))) dir = dir.Parent;
                Directory.CreateDirectory(home);
                File.Copy(Path.Combine(dir.FullName, "stubs", "BrarovoFront", "example", "front.json"), Path.Combine(home, "front.json"));
                // Each instance runs on its own copy of front.json in the given folder.
                return new Front(home, _ => { });
            }

            public static void Remove(string home)
            {
                // An IOException during cleanup is ignored, so a folder that cannot be removed
                // does not fail the test.
                try { Directory.Delete(home, true); } catch (IOException) { }
            }
        }
    }
}
