/*
 * Runs end-to-end tests of the five order commands the server sends: create, sub-order, delete,
 * pay and set guest contacts. Each test starts a Pos, queues JSON commands under "order" on
 * pos.Server with Request, then waits for the replies the plugin posts back at paths such as
 * orderRequests/{id}/status. It checks both the reply bodies and the POS orders, which
 * ByVelreniaId finds through the "VelreniaId" external data key. Id, Item, Modifier and Preorder
 * build the anonymous payload shapes the commands carry.
 */
using System;
using System.Linq;
using System.Threading;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Newtonsoft.Json.Linq;
using VelreniaServer;
using Xunit;

namespace DalroFen.Tests
{
    /// <summary>Задачи 9-13: команды заказа от сервера - создание, выделение гостевого заказа, удаление, оплата, контакты гостя.</summary>
    [Collection("PluginContext")]
    public class OrderCommandJobsTests
    {
        /// <summary>
        /// Numeric Status values read from the reply bodies after an int cast: 0 for a refused
        /// request and 1 for a created order.
        /// </summary>
        private const int Error = 0, Created = 1;

        /// <summary>
        /// Pads the tail to twelve digits, so Id(403) gives "7e1a0000-0000-0000-0000-000000000403".
        /// The tests send these as ExternalId and also compare them with POS ids, so each tail must
        /// match an id in the POS data.
        /// </summary>
        private static string Id(int tail) => $"7e1a0000-0000-0000-0000-{tail:D12}";

        /// <summary>
        /// Single throws on zero or several matches, so each lookup also checks that exactly one
        /// POS order carries this server id.
        /// </summary>
        private static IOrder ByVelreniaId(Pos pos, Guid id) =>
            pos.Front.Operations.GetOrders().Single(o => pos.Front.Operations.TryGetOrderExternalDataByKey(o.Id, "VelreniaId") == id.ToString());

        private static JObject Body(ReceivedRecord record) => JObject.Parse(record.Body);

        /// <summary>
        /// CommandData is left out when data is null. A string goes in as a raw JSON string token,
        /// which is how unreadable data is sent, and anything else is serialized into an object.
        /// TimeCreated is written in round-trip "o" format only when given.
        /// </summary>
        private static void Request(Pos pos, Guid orderId, string command, object data = null, DateTime? created = null)
        {
            var request = new JObject { ["OrderId"] = orderId, ["CommandType"] = command };
            // The JToken cast gives both branches of the conditional one type.
            if (data != null) request["CommandData"] = data is string text ? (JToken)text : JObject.FromObject(data);
            if (created != null) request["TimeCreated"] = created.Value.ToString("o");
            pos.Server.AddRequest("order", request);
        }

        /// <summary>
        /// params makes Modifiers an empty array, never null, when no modifiers are passed.
        /// </summary>
        private static object Item(int product, int amount, params object[] modifiers) => new { ExternalId = Id(product), Amount = amount, Modifiers = modifiers };

        /// <summary>
        /// ParentGroupId stays null unless a group is given; Modifier(504, 403) puts Id(403) as the
        /// group.
        /// </summary>
        private static object Modifier(int product, int? group = null) => new { ExternalId = Id(product), ParentGroupId = group == null ? null : Id(group.Value), Amount = 1 };

        private static JObject Preorder(Guid id, object guest, params object[] items) => JObject.FromObject(new
        {
            Id = id, GuestInfo = guest, ServingType = "TakeOut", ShowSuccessNotification = false, Items = items
        });

        [Fact]
        public void Create_order_builds_the_preorder_confirms_bills_or_auto_closes_it_and_reports_repeated_outdated_bad_and_unknown_requests()
        {
            using (var pos = new Pos().Start())
            {
                var guest = new { Id = Guid.NewGuid(), Name = "Ольга", Phone = "+79991112233", Email = "olga@example.com" };
                // One server order id for each case: billed, auto-closed, needing confirmation,
                // plain, too old, unreadable and unknown product.
                var (billed, closed, asked, after, outdated, bad, unknown) =
                    (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
                // Item 503 with Modifier(312, 301) comes back as size L with no assigned
                // modifiers, so that modifier is read as the size. Item 506 with two modifiers
                // becomes the single compound item.
                var preorder = Preorder(billed, guest, Item(501, 1, Modifier(504, 403)), Item(503, 2, Modifier(312, 301)), Item(506, 1, Modifier(507), Modifier(508)));
                // With PrintPrecheque the order ends in Bill status and a bill line is printed, as
                // the asserts below check.
                preorder["PrintPrecheque"] = true;
                Request(pos, billed, "CreateOrder", preorder);
                var delivery = Preorder(closed, guest, Item(501, 1));
                delivery["AutoClose"] = true;
                // Sums are sent in hundredths: 20000 and 15000 become the POS payments of 200 and
                // 150 checked further down.
                delivery["PaymentItems"] = JArray.FromObject(new[] { new { Sum = 20000, Code = "card" }, new { Sum = 15000, Code = "bonus" } });
                Request(pos, closed, "CreateOrder", delivery);
                var confirm = Preorder(asked, guest, Item(501, 1));
                confirm["NeedConfirmation"] = true;
                Request(pos, asked, "CreateOrder", confirm);
                Request(pos, after, "CreateOrder", Preorder(after, guest, Item(503, 1)));
                // Created 20 minutes ago, which is past the default limit, so it is refused with
                // an "outdated" message.
                Request(pos, outdated, "CreateOrder", Preorder(outdated, guest, Item(501, 1)), DateTime.UtcNow.AddMinutes(-20));
                Request(pos, bad, "CreateOrder", "not json");
                // The product ExternalId is a fresh Guid that no POS product has, so creation
                // keeps failing until the retry limit.
                Request(pos, unknown, "CreateOrder", JObject.FromObject(new { Id = unknown, GuestInfo = guest, ShowSuccessNotification = false, Items = new[] { new { ExternalId = Guid.NewGuid(), Amount = 1 } } }));

                var status = Body(pos.WaitFor($"orderRequests/{billed}/status"));
                var order = ByVelreniaId(pos, billed);
                // The order in the reply is the POS order, and its OriginName is "Solvonor".
                Assert.Equal((Created, order.Id, "Solvonor"), ((int)status["Status"], (Guid)status["Order"]["Id"], (string)status["Order"]["OriginName"]));
                Assert.Equal(new[] { "Борщ", "Кофе", "Пицца Маргарита" }, status["Order"]["Items"].Select(i => (string)i["ProductName"]));
                Assert.Equal((guest.Id, "Ольга"), (order.Guests.Single().Id, order.Guests.Single().Name));
                Assert.Contains("olga@example.com", pos.Front.Operations.TryGetOrderExternalDataByKey(order.Id, "GuestId"));
                var items = order.Items.OfType<IOrderProductItem>().ToList();
                Assert.Equal(("Сметана", Id(403)), (items[0].AssignedModifiers.Single().Product.Name, items[0].AssignedModifiers.Single().ProductGroup.Id.ToString()));
                Assert.Equal(("L", 2m), (items[1].Size.Name, items[1].Amount));
                Assert.Empty(items[1].AssignedModifiers);
                var pizza = order.Items.OfType<IOrderCompoundItem>().Single();
                Assert.Equal(("Сыр", "Оливки"), (pizza.CommonModifiers.Single().Product.Name, pizza.PrimaryComponent.Modifiers.Single().Product.Name));
                // The order total is 1415 and the order type is "Доставка курьером".
                Assert.Equal((OrderStatus.Bill, 1415m, "Доставка курьером"), (order.Status, order.ResultSum, order.OrderType.Name));
                Assert.Contains(pos.Lines, l => l.Contains($"===== СЧЁТ, заказ №{order.Number}"));
                Assert.True(pos.Logged("Предзаказ (Оплачен)"));

                var start = Body(pos.WaitFor("payment/start"));
                var finish = Body(pos.WaitFor("payment/finish"));
                order = ByVelreniaId(pos, closed);
                // payment/start carries the server id as orderId and the POS order id as
                // externalId.
                Assert.Equal((closed, order.Id), ((Guid)start["orderId"], (Guid)start["externalId"]));
                Assert.Equal(new[] { "card:20000", "bonus:15000" }, finish["payments"].Select(p => $"{p["code"]}:{p["sum"]}"));
                Assert.Equal(OrderStatus.Closed, order.Status);
                Assert.Equal(new[] { (Id(202), 200m), (Id(203), 150m) }, order.Payments.Select(p => (p.Type.Id.ToString(), p.Sum)));
                Assert.Equal(Created, (int)Body(pos.WaitFor($"orderRequests/{closed}/status"))["Status"]);

                // Taking pos.Last first makes WaitFor skip the earlier status of the same order;
                // otherwise the first reply would satisfy the wait at once.
                var since = pos.Last;
                // Sending the same CreateOrder again yields the same POS order, not a second one.
                // ByVelreniaId's Single would throw if a duplicate existed.
                Request(pos, billed, "CreateOrder", preorder);
                var again = Body(pos.WaitFor($"orderRequests/{billed}/status", since));
                Assert.Equal((Created, ByVelreniaId(pos, billed).Id), ((int)again["Status"], (Guid)again["Order"]["Id"]));

                Assert.Equal(Created, (int)Body(pos.WaitFor($"orderRequests/{asked}/status"))["Status"]);
                Assert.Equal(Created, (int)Body(pos.WaitFor($"orderRequests/{after}/status"))["Status"]);
                foreach (var (request, reason) in new[] { (outdated, "outdated"), (bad, "deserialization") })
                {
                    var refused = Body(pos.WaitFor($"orderRequests/{request}/status"));
                    Assert.Equal(Error, (int)refused["Status"]);
                    Assert.Contains(reason, (string)refused["Message"]);
                }
                // The unknown product fails on every try, so its single Error status arrives only
                // after the retry limit; the extra arguments allow for that longer wait.
                var failed = Body(pos.WaitFor($"orderRequests/{unknown}/status", 0, 30));
                Assert.Equal(Error, (int)failed["Status"]);
                Assert.Contains("retries (20)", (string)failed["Message"]);
                // Exactly one status reply is sent for the retried request, and no POS order is
                // left behind for it.
                Assert.Single(pos.Server.Received($"orderRequests/{unknown}/status"));
                Assert.DoesNotContain(pos.Front.Operations.GetOrders(), o => pos.Front.Operations.TryGetOrderExternalDataByKey(o.Id, "VelreniaId") == unknown.ToString());
                Assert.Single(pos.Server.Received($"orderRequests/{asked}/status"));
                // Two status replies for billed: one for the first request and one for the repeat.
                Assert.Equal(2, pos.Server.Received($"orderRequests/{billed}/status").Count);
            }
        }

        [Fact]
        public void Sub_order_moves_the_guests_dishes_to_a_new_order_at_the_same_table_with_the_source_waiter_splitting_a_partly_taken_dish()
        {
            using (var pos = new Pos().Start())
            {
                // Table 2 gets two units of 101 and one 201 in size L; the asserts below read
                // these as Борщ x2 and Кофе L.
                pos.Cashier("order 2 101*2 201:L");
                var source = pos.Order(1);
                // Waiter and order type are set on the source so the test can check that the new
                // order inherits them.
                BrarovoFront.Served.Of(source)["Waiter"] = pos.Front.Users[1];
                BrarovoFront.Served.Of(source)["OrderType"] = pos.Front.OrderTypes[0];
                var items = source.Items.OfType<IOrderProductItem>().ToList();
                var (sub, guest) = (Guid.NewGuid(), Guid.NewGuid());
                // One unit of each position is moved, referenced by both productCode and position
                // id.
                Request(pos, source.Id, "CreateSubOrder", new
                {
                    subOrderId = sub, GuestInfo = new { Id = guest, Name = "Ольга" },
                    subOrderItems = new[] { new { productCode = "101", productPositionId = items[0].Id, amount = 1m }, new { productCode = "201", productPositionId = items[1].Id, amount = 1m } }
                });

                var result = Body(pos.WaitFor($"orderRequests/{source.Id}/subOrder"));
                var created = ByVelreniaId(pos, sub);
                Assert.Equal((Created, guest, created.Id, source.Id), ((int)result["Status"], (Guid)result["GuestId"], (Guid)result["NewOrder"]["Id"], (Guid)result["SourceOrder"]["Id"]));
                Assert.Equal((2, "Борис", "В зале"), (created.Tables.Single().Number, created.Waiter.Name, created.OrderType.Name));
                Assert.Equal((guest, "Ольга"), (created.Guests.Single().Id, created.Guests.Single().Name));
                Assert.Equal(new[] { "Борщ x1", "Кофе L x1" }, created.Items.OfType<IOrderProductItem>().Select(i => $"{i.Product.Name}{(i.Size == null ? "" : " " + i.Size.Name)} x{i.Amount:0}"));
                Assert.All(created.Items, i => Assert.Equal(guest, i.Guest.Id));
                // Борщ drops from 2 to 1 and keeps its position id. The coffee, fully taken,
                // leaves the source.
                Assert.Equal(new[] { (items[0].Id, 1m) }, pos.Order(1).Items.OfType<IOrderProductItem>().Select(i => (i.Id, i.Amount)));
                Assert.Equal(new[] { "Борщ:1" }, result["SourceOrder"]["Items"].Select(i => $"{i["ProductName"]}:{(decimal)i["Amount"]:0}"));
                Assert.Contains(guest.ToString(), pos.Front.Operations.TryGetOrderExternalDataByKey(created.Id, "GuestId"));
            }
        }

        [Fact]
        public void Delete_order_cancels_the_bill_or_removes_the_items_deletes_the_order_confirms_and_reports_an_outdated_request()
        {
            using (var pos = new Pos().Start())
            {
                // Order 1 is billed and order 2 is left open, which covers both paths of deletion:
                // cancelling the bill first, or removing the items.
                pos.Cashier("order 1 101+301");
                pos.Cashier("bill 1");
                pos.Cashier("order 2 201");
                var (billed, fresh, late) = (pos.Order(1).Id, pos.Order(2).Id, Guid.NewGuid());
                Request(pos, billed, "DeleteOrder");
                Request(pos, fresh, "DeleteOrder");
                // A random id created a minute ago gets Status 1 with an "expired" message. Status
                // 0 is success in the deletion replies.
                Request(pos, late, "DeleteOrder", created: DateTime.UtcNow.AddMinutes(-1));

                var deletion = Body(pos.WaitFor($"orderRequests/{billed}/deletion"));
                Assert.Equal((0, billed), ((int)deletion["Status"], (Guid)deletion["OrderId"]));
                Assert.Equal(OrderStatus.Deleted, pos.Order(1).Status);
                Assert.True(pos.Logged($"Cancelling bill for order {billed}"));
                // After deleting on the POS, the plugin also sends an HTTP DELETE to
                // orders/{id}/delete.
                Assert.Equal("DELETE", pos.WaitFor($"orders/{billed}/delete").Method);
                Assert.Equal(0, (int)Body(pos.WaitFor($"orderRequests/{fresh}/deletion"))["Status"]);
                Assert.Equal(OrderStatus.Deleted, pos.Order(2).Status);
                Assert.Empty(pos.Order(2).Items);
                var expired = Body(pos.WaitFor($"orderRequests/{late}/deletion"));
                Assert.Equal(1, (int)expired["Status"]);
                Assert.Contains("expired", (string)expired["Message"]);
            }
        }

        [Fact]
        public void Pay_order_puts_card_and_bonus_payments_on_the_order_bills_it_waits_with_one_warning_while_it_is_open_and_reports_unknown_orders()
        {
            using (var pos = new Pos().Start())
            {
                pos.Cashier("order 1 101");
                // The order screen is left open, so paying order 1 has to wait until the cashier
                // closes it.
                pos.Cashier("open 1");
                var (id, unknown, guest) = (pos.Order(1).Id, Guid.NewGuid(), Guid.NewGuid());
                object Payment(Guid order) => new
                {
                    orderId = Guid.NewGuid(), externalId = order, guest = new { Id = guest, Phone = "+79991112233" },
                    paymentItems = new[] { new { sum = 20000, code = "card" }, new { sum = 15000, code = "bonus" } }
                };
                Request(pos, id, "PayOrder", Payment(id));
                Request(pos, unknown, "PayOrder", Payment(unknown));

                var failed = Body(pos.WaitFor($"orderRequests/{unknown}/orderPay"));
                Assert.Equal((false, 3), ((bool)failed["Success"], (int)failed["ErrorReason"])); // PayOrderErrorReason.OrderNotFound
                // The sleep gives the plugin time to retry. No reply may arrive, and only one
                // warning line may be printed.
                Thread.Sleep(1500);
                Assert.Empty(pos.Server.Received($"orderRequests/{id}/orderPay"));
                Assert.Single(pos.Lines, l => l.Contains("Закройте экран заказа 1"));
                Assert.Empty(pos.Order(1).Payments);

                // Closing the screen lets the queued payment go through: the order is billed with
                // 200 and 150, and the warning is still printed only once.
                pos.Cashier("close");
                var paid = Body(pos.WaitFor($"orderRequests/{id}/orderPay"));
                Assert.Equal((true, guest, 0), ((bool)paid["Success"], (Guid)paid["GuestId"], (int)paid["ErrorReason"]));
                var order = pos.Order(1);
                Assert.Equal(OrderStatus.Bill, order.Status);
                Assert.Equal(new[] { (Id(202), 200m), (Id(203), 150m) }, order.Payments.Select(p => (p.Type.Id.ToString(), p.Sum)));
                Assert.Single(pos.Lines, l => l.Contains("Закройте экран заказа 1"));
            }
        }

        [Fact]
        public void Guest_contacts_are_saved_and_the_payment_screen_sends_the_cheque_to_the_guests_email_or_reports_there_is_none()
        {
            using (var pos = new Pos().Start())
            {
                pos.Cashier("order 1 101");
                pos.Cashier("order 2 201");
                var (first, second) = (pos.Order(1).Id, pos.Order(2).Id);
                // Only the first order gets contacts. The second has no e-mail, so paying it must
                // report that no cheque was sent.
                Request(pos, first, "SetGuestContactsForOrder", new { OrderId = first, Phone = "+79991112233", Email = "olga@example.com" });

                Assert.True((bool)Body(pos.WaitFor($"orderRequests/{first}/setGuestContactsForOrder"))["Success"]);
                Assert.Contains("olga@example.com", pos.Front.Operations.TryGetOrderExternalDataByKey(first, "GuestId"));
                Assert.EndsWith("чек отправлен на olga@example.com", pos.Cashier("pay 1"));
                var sent = Body(pos.WaitFor($"orderRequests/{first}/sendElectronicCheque"));
                Assert.Equal((true, "olga@example.com"), ((bool)sent["Success"], (string)sent["Email"]));

                // Paying without an e-mail still closes the order, and the reply carries Success
                // false and a null Email.
                Assert.DoesNotContain("чек отправлен", pos.Cashier("pay 2"));
                var none = Body(pos.WaitFor($"orderRequests/{second}/sendElectronicCheque"));
                Assert.Equal((false, null), ((bool)none["Success"], (string)none["Email"]));
                Assert.Equal(OrderStatus.Closed, pos.Order(2).Status);
            }
        }
    }
}
