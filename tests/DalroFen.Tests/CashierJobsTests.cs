using System;
using System.Linq;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using BrarovoFront;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Observers;
using DalroFen.Repositories;
using DalroFen.Services;
using Newtonsoft.Json.Linq;
using RendaRa.UI.ViewModels;
using Xunit;

namespace DalroFen.Tests
{
    public class MultiFrOrderItemsBindingTests
    {
        /// <summary>
        /// Data holds each known order's external data and Items its item ids. An order exists only
        /// if Data has its id, and AddOrderExternalData writes straight into Data and reports
        /// success.
        /// </summary>
        private sealed class Orders
        {
            public readonly System.Collections.Generic.Dictionary<Guid, System.Collections.Generic.Dictionary<string, string>> Data =
                new System.Collections.Generic.Dictionary<Guid, System.Collections.Generic.Dictionary<string, string>>();
            public readonly System.Collections.Generic.Dictionary<Guid, Guid[]> Items = new System.Collections.Generic.Dictionary<Guid, Guid[]>();
            public IOrder TryGetOrderById(Guid id) => Data.ContainsKey(id) ? Served.Entity<IOrder>(null, ("Id", id)) : null;
            public string TryGetOrderExternalDataByKey(IOrder order, string key) => Data[order.Id].TryGetValue(key, out var v) ? v : null;
            public bool AddOrderExternalData(Guid id, string key, string value) { Data[id][key] = value; return true; }
            public System.Collections.Generic.IEnumerable<Guid> GetOrderItemIds(Guid id) => Items.TryGetValue(id, out var i) ? i : null;
        }

        [Fact]
        public void Parent_id_is_the_order_that_first_held_the_items_the_own_id_for_new_and_plugin_orders_and_is_kept_once_set()
        {
            var orders = new Orders();
            var binding = new MultiFrOrderItemsBinding(Served.Service<IOrdersRepository>(orders));
            Guid parent = Guid.NewGuid(), part = Guid.NewGuid(), fromPlugin = Guid.NewGuid(), dish = Guid.NewGuid(), drink = Guid.NewGuid();
            orders.Data[parent] = new System.Collections.Generic.Dictionary<string, string>();
            orders.Data[part] = new System.Collections.Generic.Dictionary<string, string>();
            // This order already has a VelreniaId; by the test's name, that makes it a plug-in
            // order that keeps its own id.
            orders.Data[fromPlugin] = new System.Collections.Generic.Dictionary<string, string> { ["VelreniaId"] = Guid.NewGuid().ToString() };
            orders.Items[parent] = new[] { dish, drink };
            // Both orders hold the drink, and parent registers it first below, so parent is where
            // the drink was first held.
            orders.Items[part] = new[] { drink };

            binding.RegisterOrder(parent, new[] { dish, drink });
            binding.RegisterOrder(part, new[] { drink });
            Assert.True(binding.TryAddParentId(part));
            Assert.True(binding.TryAddParentId(parent));
            Assert.True(binding.TryAddParentId(fromPlugin));
            Assert.True(binding.TryAddParentId(Guid.NewGuid()));
            // Worked result: part gets parent, because its drink was first held there. Parent gets
            // itself, since it held its items first, and fromPlugin also gets itself.
            Assert.Equal(new[] { parent, parent, fromPlugin }.Select(g => g.ToString()), new[] { part, parent, fromPlugin }.Select(o => orders.Data[o]["ParentId"]));

            // With ParentId already set, the overload with an explicit id is expected to return
            // true yet leave the stored parent unchanged.
            Assert.True(binding.TryAddParentId(part, Guid.NewGuid()));
            Assert.Equal(parent.ToString(), orders.Data[part]["ParentId"]);
            var velrenia = new VelreniaOrder { Id = part, Items = new VelreniaOrderItem[0] };
            binding.FillParentId(velrenia);
            Assert.Equal(parent, velrenia.ParentId);
        }
    }

    public class MultiFrObserverTests
    {
        /// <summary>
        /// Records every call. The first call for an id throws and each later call for it returns
        /// true, so each order fails once and succeeds when retried.
        /// </summary>
        private sealed class Binding
        {
            public readonly System.Collections.Generic.List<Guid> Tried = new System.Collections.Generic.List<Guid>();

            public bool TryAddParentId(Guid orderId)
            {
                Tried.Add(orderId);
                return Tried.Count(t => t == orderId) > 1 ? true : throw new InvalidOperationException("заказ занят");
            }
        }

        [Fact]
        public void An_order_that_fails_keeps_no_other_from_its_parent_id_and_is_tried_again()
        {
            var binding = new Binding();
            System.Threading.TimerCallback tick = null;
            // The last argument is the timer factory; it keeps the callback instead of starting a
            // timer, so the test runs each tick itself, synchronously.
            var observer = new MultiFrObserver(null, null, Served.Service<IMultiFrOrderItemsBinding>(binding),
                (callback, due, period) => { tick = callback; return Served.Service<ITimer>(binding); });
            var orders = Enumerable.Range(0, 5).Select(_ => Guid.NewGuid()).ToList();
            orders.ForEach(observer.AddNewOrderToProcessing);

            // After one tick all five orders have been tried even though each threw, so one
            // failing order does not stop the others.
            tick(null);
            Assert.Equal(orders.OrderBy(o => o), binding.Tried.OrderBy(o => o));
            tick(null);
            tick(null);
            // Worked count: tick one tries 5 and all throw; tick two retries those 5 and all
            // succeed; tick three tries none, giving 10 calls.
            Assert.Equal(10, binding.Tried.Count);
        }
    }

    /// <summary>Задачи 14-19: строки счёта, несколько касс, чекин по комментарию и NFC, отчёты об ошибках, диалоги.</summary>
    [Collection("PluginContext")]
    public class CashierJobsTests
    {
        [Fact]
        public void Bill_of_an_order_paid_by_card_and_bonus_gets_their_lines_and_the_sum_to_pay_before_the_footer()
        {
            using (var pos = new Pos().Start())
            {
                pos.Cashier("order 1 101 201:L");
                pos.Cashier("order 2 102");
                pos.Server.AddRequest("order", JObject.FromObject(new
                {
                    OrderId = pos.Order(1).Id,
                    CommandType = "PayOrder",
                    CommandData = new { ExternalId = pos.Order(1).Id, Guest = new { Id = Guid.NewGuid(), Phone = "+79990002233" },
                        PaymentItems = new[] { new { Sum = 10000, Code = "card" }, new { Sum = 5050, Code = "bonus" } } }
                }));
                pos.WaitFor("/orderPay");
                pos.Cashier("bill 2");

                var bills = string.Join("\n", pos.Lines).Split(new[] { "===== СЧЁТ" }, StringSplitOptions.None);
                // The tail of order 1's bill is the part after its first "=====\n". Sums are sent
                // in hundredths: 10000 prints as 100.00 from the card and 5050 as 50.50 in bonus,
                // so 560.00 - 100.00 - 50.50 = 409.50 to pay.
                Assert.EndsWith("ИТОГО: 560.00\nСумма с карты  -100.00\nКол-во бонусов для начислений  -50.50\nСумма к оплате  409.50\n=====",
                    bills.Single(b => b.StartsWith(", заказ №1")).Split(new[] { "=====\n" }, StringSplitOptions.None)[1].TrimEnd() + "\n=====");
                Assert.Contains("ИТОГО: 420.00\n=====", bills.Single(b => b.StartsWith(", заказ №2")));
            }
        }

        /// <summary>
        /// Adds a second point of sale, Бар, to the front's seed data and moves product 201 there,
        /// so an order with 101 and 201 spans both registers.
        /// </summary>
        private static void TwoCashRegisters(JObject data)
        {
            ((JArray)data["PointsOfSale"]).Add(JObject.FromObject(new { Id = "7e1a0000-0000-0000-0000-000000000a02", Name = "Бар", IsMain = false }));
            data["Products"].Single(p => (string)p["Number"] == "201")["PointOfSale"] = "7e1a0000-0000-0000-0000-000000000a02";
        }

        [Fact]
        public void With_several_cash_registers_orders_get_parent_ids_and_are_divided_between_them()
        {
            using (var pos = new Pos(TwoCashRegisters).Start())
            {
                pos.Cashier("order 1 101 201:L");
                var id = pos.Order(1).Id;
                var since = 0L;
                JObject sent;
                // Each pass waits for the next update of this order after the last one seen, until
                // one carries ParentId equal to the order's own id; earlier updates may not.
                do
                {
                    var record = pos.WaitFor("orders/" + id, since);
                    since = record.Seq;
                    sent = JObject.Parse(record.Body);
                } while ((Guid?)sent["ParentId"] != id);

                pos.Server.AddRequest("order", JObject.FromObject(new { OrderId = id, CommandType = "DivideOrder" }));
                var divided = JObject.Parse(pos.WaitFor("/divideFr").Body);
                // Expected: one part per register, with Борщ on a01 and Кофе on Бар (a02), each
                // part carrying its register's id as LegalEntityCode.
                Assert.Equal(new[] { "Борщ", "Кофе" }, divided["Orders"].Select(o => (string)o["Order"]["Items"][0]["ProductName"]));
                Assert.Equal(new[] { "7e1a0000-0000-0000-0000-000000000a01", "7e1a0000-0000-0000-0000-000000000a02" },
                    divided["Orders"].Select(o => (string)o["LegalEntityCode"]));
                Assert.All(pos.Front.Operations.GetOrders(), o => Assert.Equal(OrderStatus.Bill, o.Status));

                pos.Cashier("order 2 102 201:S");
                pos.Cashier("pay 3");
                var divide = JObject.Parse(pos.WaitFor($"orders/{pos.Order(3).Id}/divide").Body);
                // Paying order 3 is expected to send a divide for it that lists orders 3 and 4, in
                // that order, on the same two registers.
                Assert.Equal(new[] { pos.Order(3).Id, pos.Order(4).Id }, divide["Orders"].Select(o => (Guid)o["Order"]["Id"]));
                Assert.Equal(new[] { "7e1a0000-0000-0000-0000-000000000a01", "7e1a0000-0000-0000-0000-000000000a02" },
                    divide["Orders"].Select(o => (string)o["LegalEntityCode"]));
            }
        }

        [Fact]
        public void A_guest_code_in_a_dish_comment_checks_the_guest_in_once_and_an_unknown_one_tells_the_cashier()
        {
            using (var pos = new Pos(null, ("CheckinByComment", "True")).Start())
            {
                var guest = pos.Server.AddUser("12345670", new JObject { ["FirstName"] = "Пётр" });
                pos.Cashier("order 1 101");
                // Across these three comments the test expects only one check-in in all (see the
                // Single on /user below), for the guest registered under 12345670.
                pos.Cashier("add 1 102 12345");
                pos.Cashier("add 1 102 1234567 стол");
                pos.Cashier("add 1 102 1234567");
                var user = pos.WaitFor("/user");
                Assert.Equal((Guid)guest["UserId"], (Guid)JObject.Parse(user.Body)["UserId"]);
                pos.Cashier("add 1 201:S");
                pos.Cashier("order 2 102");
                // No guest is registered for 999999, so the plug-in is expected to log a check-in
                // error for order 2 instead.
                pos.Cashier("add 2 101 999999");
                // The log line may come after the command returns, so the log is polled every 100
                // ms for up to 10 seconds before the assertion.
                var until = DateTime.Now.AddSeconds(10);
                while (!pos.Logged("Ошибка при чекине в заказ №2") && DateTime.Now < until) System.Threading.Thread.Sleep(100);
                Assert.True(pos.Logged("[Velrenia] ОШИБКА: Ошибка при чекине в заказ №2"));
                Assert.Single(pos.Server.Received("/user"));
            }
        }

        [Fact]
        public void A_card_read_by_the_reader_checks_the_guest_in_to_the_order_on_screen_only()
        {
            using (var pos = new Pos(null, ("CheckinByNfcReader", "True")).Start())
            {
                var guest = pos.Server.AddUser("1234567890123456", new JObject { ["FirstName"] = "Ольга" });
                pos.Cashier("order 1 101");
                // No order is open at this scan, and after order 1 is opened the next code is one
                // digit short of the registered one. Only the last scan is expected to check in
                // and to be reported as read.
                pos.Cashier("scan 1234567890123456");
                pos.Cashier("open 1");
                pos.Cashier("scan 123456789012345");
                pos.Cashier("scan 1234567890123456");
                Assert.Equal((Guid)guest["UserId"], (Guid)JObject.Parse(pos.WaitFor("/user").Body)["UserId"]);
                Assert.Single(pos.Server.Received("/user"));
                Assert.Equal(1, pos.Lines.Count(l => l.Contains("В заказ №1 считан код:")));
            }
        }

        [Fact]
        public void An_unobserved_exception_is_posted_as_a_plugin_event()
        {
            using (var pos = new Pos().Start())
            {
                // The error command is expected to end in an unobserved task exception whose text
                // and stack trace, containing Fail, are posted to events/send as a plugin event.
                pos.Cashier("error сбой печати");
                var report = JObject.Parse(pos.WaitFor("events/send").Body)["events"][0];
                Assert.Equal(("plugin", "unobservedTaskException", "сбой печати"), ((string)report["eventType"], (string)report["eventScope"], (string)report["message"]));
                Assert.Contains("Fail", (string)report["stackInfo"]);
            }
        }

        /// <summary>
        /// Gives UiService, in place of an orders repository, only the product and size lookups of
        /// the running front.
        /// </summary>
        private sealed class Menu
        {
            private readonly Front front;
            public Menu(Front front) => this.front = front;
            public Brarovo.Front.Api.V6Preview4.Data.Assortment.IProduct GetProductById(Guid id) => front.Operations.GetProductById(id);
            public Brarovo.Front.Api.V6Preview4.Data.Assortment.IProductSize GetProductSizeById(Guid id) => front.Operations.GetProductSizeById(id);
        }

        [Fact]
        public void Preorder_dialog_lists_items_with_sizes_and_modifiers_and_its_answer_becomes_the_approvement()
        {
            using (var pos = new Pos().Start())
            {
                var ui = new UiService(Served.Service<IOrdersRepository>(new Menu(pos.Front)));
                var coffee = new OrderItem { ExternalId = pos.Front.Product("201").Id, Amount = 2, Modifiers = new[]
                {
                    new OrderItem { ExternalId = Guid.Parse("7e1a0000-0000-0000-0000-000000000312"), ParentGroupId = Guid.Parse("7e1a0000-0000-0000-0000-000000000301"), Amount = 1 },
                    new OrderItem { ExternalId = pos.Front.Product("302").Id, Amount = 2 }
                } };
                var soup = new OrderItem { ExternalId = pos.Front.Product("101").Id, Amount = 1 };
                var vm = ui.ConvertToViewModel(new OrderCreateData { GuestInfo = new GuestInfo { Name = "Ольга" }, ServingType = ServingType.DineIn,
                    Items = new[] { coffee, soup, new OrderItem { ExternalId = soup.ExternalId, Amount = 2 } } });

                Assert.Equal(("В ЗАЛЕ", "Ольга"), (vm.OrderType.Name, vm.ClientName));
                // Expected lines: the serving type first with count 0, the coffee shown as Кофе
                // (L), one line for the syrup, and both soup items of 101 (1 + 2) merged into one
                // Борщ line of 3. The grouped modifier gets no line of its own.
                Assert.Equal(new[] { ("В ЗАЛЕ", 0m), ("Кофе (L)", 2m), ("Сироп", 2m), ("Борщ", 3m) }, vm.OrderedItems.Select(i => (i.Name, i.Count)));

                // The last item is the soup, so discarding with it unavailable is expected to give
                // Refused with only the soup's product refused. Made available again and
                // confirmed, the answer is Accepted.
                vm.Items.Last().IsAvailable = false;
                vm.DiscardCommand.Execute(null);
                var refused = UiService.ToDialogResult(vm);
                Assert.Equal((PreorderApprovementStatus.Refused, soup.ExternalId), (refused.ApprovementStatus, refused.RefusedProducts.Single()));
                vm.Items.Last().IsAvailable = true;
                vm.ConfirmCommand.Execute(null);
                Assert.Equal(PreorderApprovementStatus.Accepted, UiService.ToDialogResult(vm).ApprovementStatus);
            }
        }
    }
}
