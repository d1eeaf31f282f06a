using System;
using System.Linq;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using DalroFen.ApiClients.Solvonor.Dto;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DalroFen.Tests
{
    /// <summary>Задачи 6-8: синхронизация заказов, чекины, пречеки - кассир на стенд-ине кассы, запросы на стенд-ине сервера.</summary>
    [Collection("PluginContext")]
    public class OrderJobsTests
    {
        [Fact]
        public void Orders_reach_the_server_converted_and_their_bill_cancel_pay_and_delete_follow()
        {
            using (var pos = new Pos().Start())
            {
                // The cashier command line is interpreted by Pos; the assertions below expect two
                // items totalling 630, with the second item at 210 carrying a 30 modifier.
                pos.Cashier("order 1 101+301 201:L+302");
                var id = pos.Order(1).Id;
                var sent = JObject.Parse(pos.WaitFor("orders/" + id).Body);
                Assert.Equal(("1", 1, "Анна", 630m), ((string)sent["Number"], (int)sent["TableNumber"], (string)sent["Waiter"], (decimal)sent["Sum"]));
                Assert.Equal(new[] { "Борщ", "Кофе" }, sent["Items"].Select(i => (string)i["ProductName"]));
                Assert.Equal("Сметана", (string)sent["Items"][0]["Modifiers"][0]["ProductName"]);
                Assert.Equal((210m, 30m), ((decimal)sent["Items"][1]["Sum"], (decimal)sent["Items"][1]["Modifiers"][0]["Sum"]));

                // Marking the current point means the next wait matches a request sent after the
                // bill, not the one already seen when the order was created.
                var since = pos.Last;
                pos.Cashier("bill 1");
                Assert.NotNull((DateTime?)JObject.Parse(pos.WaitFor("orders/" + id, since).Body)["PrechequeTime"]);
                pos.Cashier("cancel 1");
                // Cancelling the bill goes to the precheque endpoint with the time cleared.
                Assert.Null((DateTime?)JObject.Parse(pos.WaitFor("orders/" + id + "/precheque").Body)["PrechequeTime"]);
                pos.Cashier("pay 1");
                // Payment is reported by the HTTP method DELETE on the close endpoint.
                Assert.Equal("DELETE", pos.WaitFor("orders/" + id + "/close").Method);

                pos.Cashier("order 2 102");
                pos.Cashier("delete 2");
                pos.WaitFor("orders/" + pos.Order(2).Id + "/delete");
            }
        }

        [Fact]
        public void Check_in_goes_to_the_newest_open_order_at_the_table_once_it_exists_and_faults_are_reported()
        {
            using (var pos = new Pos().Start())
            {
                // Only this guest is expected to reach the order; the other requests test fault
                // handling and flows that must not win.
                var guest = Guid.NewGuid();
                pos.Server.AddRequest("checkin", JObject.FromObject(new { TargetId = "2", UserProfile = new { UserId = guest } }));
                pos.Server.AddRequest("checkin", JObject.FromObject(new { TargetId = "", UserProfile = new { UserId = Guid.NewGuid() } }));
                pos.Server.AddRequest("checkin", JObject.FromObject(new { TargetId = "9", UserProfile = new { UserId = Guid.NewGuid() } }));
                pos.Server.AddRequest("checkin", JObject.FromObject(new { TargetId = "2", FlowType = "Preorder", UserProfile = new { UserId = Guid.NewGuid() } }));
                pos.Server.AddRequest("checkin", JObject.FromObject(new { TargetId = "" })); // no guest to tell: only logged
                // The second wait starts after the Seq of the first fault report, so the two
                // bodies are two different reports.
                var faults = pos.WaitFor("checkinRequests/").Body + pos.WaitFor("checkinRequests/", pos.WaitFor("checkinRequests/").Seq).Body;
                Assert.Contains("Error: EmptyTargetId", faults);
                Assert.Contains("Error: NotSupported", faults);

                // The table-2 check-in was queued before any order existed and is applied only
                // once this order opens.
                pos.Cashier("order 2 101");
                var user = pos.WaitFor("/user");
                Assert.Equal($"/api/waiterapi/v1/orders/{pos.Order(1).Id}/user", user.Path);
                Assert.Equal(("EarlyCheckin", guest), (user.FlowType, (Guid)JObject.Parse(user.Body)["UserId"]));
                Assert.True(pos.Logged("Cовершен чекин в заказ 1"));
                // Exactly two fault reports are sent, so faulty requests are not reported again on
                // later polls.
                Assert.Equal(2, pos.Server.Received("checkinRequests/").Count);
                Assert.Single(pos.Lines, l => l.Contains("UserId: . Reason EmptyTargetId")); // the request without a guest is not retried
            }
        }

        [Fact]
        public void Fast_food_check_in_goes_to_the_order_open_on_this_terminal()
        {
            using (var pos = new Pos().Start())
            {
                pos.Cashier("order 1 101");
                pos.Cashier("open 1");
                // The fast-food flow targets the terminal's group id rather than a table number.
                pos.Server.AddRequest("checkin", JObject.FromObject(new { TargetId = pos.Front.Group.Id.ToString(), FlowType = "NfcTagsFastFood", UserProfile = new { UserId = Guid.NewGuid() } }));
                Assert.Equal("NfcTagsFastFood", pos.WaitFor("/user").FlowType);
            }
        }

        [Fact]
        public void Precheque_bills_the_order_and_waits_with_one_warning_while_the_cashier_has_it_open()
        {
            using (var pos = new Pos().Start())
            {
                pos.Cashier("order 1 101");
                pos.Cashier("open 1");
                var id = pos.Order(1).Id;
                // The unknown id gets a "not found" reply, and the real id stays pending while its
                // order screen is open.
                pos.Server.AddRequest("precheque", JObject.FromObject(new { OrderId = Guid.NewGuid() }));
                pos.Server.AddRequest("precheque", JObject.FromObject(new { OrderId = id }));
                Assert.Contains("not printed. Order not found.", pos.WaitFor("/precheque").Body);
                // The pause gives time for repeated attempts, which the single reply and single
                // warning below must not show.
                System.Threading.Thread.Sleep(1500);
                Assert.Single(pos.Server.Received("/precheque"));
                Assert.Single(pos.Lines.Where(l => l.Contains("Гость пытается выбить пречек. Закройте экран заказа 1")));

                // Closing the order screen lets the pending precheque go through: the order is
                // billed both on the server and locally, and the bill is printed.
                pos.Cashier("close");
                var status = JObject.Parse(pos.WaitFor($"orderRequests/{id}/precheque").Body);
                Assert.Equal((VelreniaOrderStatus.Bill, OrderStatus.Bill), ((VelreniaOrderStatus)(int)status["Order"]["Status"], pos.Order(1).Status));
                Assert.Contains(pos.Lines, l => l.Contains("===== СЧЁТ, заказ №1"));
            }
        }
    }
}
