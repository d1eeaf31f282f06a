/*
 * Integration tests that start the plugin inside `Pos` and check what reaches the test server: the
 * written config and startup log, disabled mode, session-key renewal, menu upload (gzip and
 * plain), the stop list and waiters. One test builds the full menu directly, and another drives
 * the session-key classes without starting the plugin. The collection attribute keeps these tests
 * from running in parallel with other tests in the same "PluginContext" collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BrarovoFront;
using DalroFen.ApiClients.Solvonor;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Repositories;
using DalroFen.Services;
using Brarovo.Front.Api.V6Preview4;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DalroFen.Tests
{
    /// <summary>Задачи 1-5: старт и настройки, сессия, меню, стоп-лист, официанты - через DalroFenPlugin и стенд-ины.</summary>
    [Collection("PluginContext")]
    public class StartJobsTests
    {
        [Fact]
        public void Plugin_starts_with_config_written_and_credentials_and_payments_from_the_entity_storage()
        {
            using (var pos = new Pos().Start())
            {
                // The first stop-list request shows that the startup jobs have run, and by then
                // the config holds 23 settings.
                pos.WaitFor("menu/stoplist");
                var config = XDocument.Load(Path.Combine(pos.Front.ConfigsDirectory, "DalroFen.dll.config"));
                Assert.Equal(23, config.Descendants("setting").Count());
                Assert.True(pos.Logged("Settings from SDF file will be used. Login cafe-user"));
                Assert.True(pos.Logged("solvonorPayments is null False"));
            }
        }

        [Fact]
        public void Plugin_is_disabled_when_the_terminals_group_has_no_main_terminal()
        {
            // With no main terminal, the plugin logs that it is disabled. After a one-second wait,
            // the server must have recorded no request at all.
            using (var pos = new Pos(data => data["TerminalsGroup"]["MainTerminal"] = null).Start())
            {
                Assert.True(pos.Logged("The plugin functionality will be disabled."));
                System.Threading.Thread.Sleep(1000);
                Assert.Empty(pos.Server.Received());
            }
        }

        [Fact]
        public void A_new_session_key_is_fetched_after_the_server_expires_it()
        {
            using (var pos = new Pos().Start())
            {
                // Waits for the first menu so that a session key exists. `Last` is read after the
                // sessions expire, so only a menu sent with a renewed key can match, carrying the
                // new price 360.
                pos.WaitFor("menu/fullmenu");
                pos.Server.ExpireSessions();
                var since = pos.Last;
                pos.Cashier("price 101 360");
                Assert.Contains("\"Price\":360.0", pos.WaitFor("menu/fullmenu", since).Body);
            }
        }

        [Fact]
        public void Menu_goes_gzipped_and_again_after_a_product_change_and_as_json_when_not_compressed()
        {
            using (var pos = new Pos().Start())
            {
                // `Received("menu/fullmenu")` also matches the gzip path by substring. After one
                // second there must still be one menu request, so an unchanged menu is not sent
                // again.
                var first = pos.WaitFor("menu/fullmenu/gzip");
                Assert.Contains("Борщ", first.Body);
                System.Threading.Thread.Sleep(1000);
                Assert.Single(pos.Server.Received("menu/fullmenu"));
                pos.Cashier("price 201 170");
                Assert.Contains("\"Price\":170.0", pos.WaitFor("menu/fullmenu/gzip", first.Seq).Body);
            }
            // With compression off, the menu goes to the plain path without the gzip suffix.
            using (var pos = new Pos(null, ("CompressMenu", "False")).Start())
            {
                Assert.Equal("/api/waiterapi/v1/menu/fullmenu", pos.WaitFor("menu/fullmenu").Path);
            }
        }

        [Fact]
        public void Stop_list_holds_products_without_remaining_amount_and_is_sent_again_after_a_change()
        {
            using (var pos = new Pos().Start())
            {
                var first = pos.WaitFor("menu/stoplist");
                // Initially one product is stopped; setting product 101's remaining amount to 0
                // adds a second entry.
                Assert.Equal(new[] { "7e1a0000-0000-0000-0000-000000000502" }, JObject.Parse(first.Body)["stopListItems"].Values<string>());
                pos.Cashier("remain 101 0");
                var next = pos.WaitFor("menu/stoplist", first.Seq);
                Assert.Equal(2, JObject.Parse(next.Body)["stopListItems"].Count());
            }
        }

        [Fact]
        public void Waiters_are_sent_after_a_user_change()
        {
            using (var pos = new Pos().Start())
            {
                // Changing the user triggers a waiters upload that lists both names, and the first
                // waiter carries a phone number.
                pos.Cashier("user Борис Борис Петров");
                var waiters = JObject.Parse(pos.WaitFor("waiters/sync").Body)["waiters"];
                Assert.Equal(new[] { "Анна", "Борис Петров" }, waiters.Select(w => (string)w["name"]));
                Assert.Equal("+79990000001", (string)waiters[0]["phone"]);
            }
        }

        [Fact]
        public void Full_menu_has_sizes_as_a_modifier_group_priced_by_difference_and_nested_groups()
        {
            using (var pos = new Pos().Start())
            {
                // Builds the menu straight from the plugin's operations, without any server round
                // trip. The sizes group requires exactly one choice, and the large size is priced
                // at 60, the difference from the base size.
                var operations = PluginContext.Operations;
                var menu = new FullMenuFactory(new NomenclatureRepository(operations), new FrontIntegration(NullLogger.Instance)).CreateFullMenu();

                var coffee = menu.ProductGroups.Single(g => g.Name == "Напитки").Products.Single();
                var sizes = coffee.GroupModifiers.Single();
                Assert.Equal(("Объём", 1, 1), (sizes.Name, sizes.MinimumAmount, sizes.MaximumAmount));
                var large = menu.Modifiers.Single(p => p.Id == sizes.Items[1].ProductId);
                Assert.Equal(("L", 60m, "201#2"), (large.Name, large.Price, large.Number));
                Assert.Equal("Сироп", menu.Modifiers.Single(p => p.Id == coffee.SimpleModifiers.Single().ProductId).Name);
                var borscht = menu.ProductGroups.Single(g => g.Name == "Кухня").Products.First();
                Assert.Equal("Добавки", borscht.GroupModifiers.Single().Name);
                Assert.Equal("Сметана", menu.ProductGroups[0].ProductGroups.Single().Products.Single().Name);
                Assert.Equal(2, menu.Sections.Single().Tables.Count);
            }
        }

        [Fact]
        public void Session_key_is_reset_when_the_server_refuses_it_and_the_call_is_retried()
        {
            using (var pos = new Pos())
            {
                // `Pos` is not started here, so only the server runs. The holder returns the same
                // cached key until the server refuses it during `SendWaiters`.
                var holder = new VelreniaSessionKeyHolder(new SessionKeyLoader(new VelreniaCred(pos.Server.BaseUrl, "cafe-user", "cafe-secret")), pos.Server.BaseUrl);
                var client = new ApiClient(new PosApiClient(holder, 500, "group", false), new TimeCorrector(), holder);
                var key = holder.GetSessionKey();
                Assert.Equal(key, holder.GetSessionKey());

                pos.Server.ExpireSessions();
                client.SendWaiters(new WaiterInfo[0]);

                // The call ends with exactly one recorded waiters request and a key that differs
                // from the old one.
                Assert.Single(pos.Server.Received("waiters/sync"));
                Assert.NotEqual(key, holder.GetSessionKey());
            }

            // A login and secret containing a space and the characters &, + and # must still yield
            // a session key.
            using (var server = new VelreniaServer.Server(Pos.FreePort(), "cafe user", "s&cret+1#") { Log = null })
            {
                server.Start();
                Assert.NotEmpty(new SessionKeyLoader(new VelreniaCred(server.BaseUrl, "cafe user", "s&cret+1#")).LoadSessionKey().Result);
            }
        }
    }
}
