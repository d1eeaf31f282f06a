/*
 * Checks the plugin's settings sync and loading, the XML config parser, the barcode and money
 * helpers, cheque markup, the server-clock corrector and the order request queue. Settings tests
 * share static state, so they run in the PluginContext collection and put static logs and the
 * context back in finally blocks. The file-based settings test points PluginContext at a fresh
 * temp directory through a minimal service provider and deletes the directory afterwards.
 * Timer-driven code gets a factory that hands its callback to the test, which then ticks by hand,
 * and LogLines turns log calls into "LEVEL message" strings for asserts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Brarovo.Front.Api.V6Preview4;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Helpers;
using DalroFen.Services;
using Xunit;
using ILog = DalroFen.Services.ILog;

namespace DalroFen.Tests
{
    /// <summary>Settings share static state (ConfigSync.Log, the settings values, PluginContext).</summary>
    [Collection("PluginContext")]
    public class SettingsTests
    {
        [Fact]
        public void Config_sync_reads_known_settings_and_adds_missing_ones_with_defaults()
        {
            // Holds a comment element, a nameless setting, an unknown setting and two known ones;
            // all five stay, and only the missing Interval is appended, which gives six children.
            var doc = XDocument.Parse(
                "<configuration><applicationSettings><DalroFen.Properties.Settings>" +
                "<comment name='Url' />" +
                "<setting><value>nameless</value></setting>" +
                "<setting name='Unknown' serializeAs='String'><value>kept</value></setting>" +
                "<setting name='Url' serializeAs='String'><value>http://own</value></setting>" +
                "<setting name='ApiKey' serializeAs='String'><value>secret</value></setting>" +
                "</DalroFen.Properties.Settings></applicationSettings></configuration>");
            // Keys are the known settings with their defaults; Sync overwrites them from the
            // config and adds no key for unknown names.
            var values = new Dictionary<string, string> { { "Url", "http://default" }, { "ApiKey", "" }, { "Interval", "1000" } };
            var log = new LogLines();
            // ConfigSync.Log is static, so the finally block sets it back to the null logger even
            // if Sync throws.
            ConfigSync.Log = log;
            try
            {
                ConfigSync.Sync(doc, values);
            }
            finally
            {
                ConfigSync.Log = NullLogger.Instance;
            }

            // Url and ApiKey take the config values; Interval keeps its default 1000 and is also
            // written to the doc.
            Assert.Equal(new[] { "http://own", "secret", "1000" }, new[] { values["Url"], values["ApiKey"], values["Interval"] });
            Assert.False(values.ContainsKey("Unknown"));
            var settings = doc.Root.Element("applicationSettings").Element("DalroFen.Properties.Settings").Elements().ToList();
            Assert.Equal(6, settings.Count);
            // The appended setting gets serializeAs String and the default as its value.
            Assert.Equal("<setting name=\"Interval\" serializeAs=\"String\"><value>1000</value></setting>",
                settings.Last().ToString(SaveOptions.DisableFormatting));
            // The nameless setting is reported and skipped.
            Assert.Contains("WARN Attribute name must not be empty!", log.Lines);
            // ApiKey's value is masked in the log; the next assert checks that no line contains
            // the secret.
            Assert.Contains("INFO Setting=ApiKey read from config. Value=***", log.Lines);
            Assert.DoesNotContain(log.Lines, l => l.Contains("secret"));

            // A config without applicationSettings gets the section and all three settings
            // created.
            var bare = XDocument.Parse("<configuration><appSettings /></configuration>");
            ConfigSync.Sync(bare, values);
            Assert.Equal(3, bare.Root.Element("applicationSettings").Element("DalroFen.Properties.Settings").Elements("setting").Count());
        }

        [Fact]
        public void Settings_are_read_from_config_and_defaults_written_when_missing()
        {
            // A unique temp directory, deleted with its contents in finally.
            var dir = Path.Combine(Path.GetTempPath(), "dalrofen-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var path = Path.Combine(dir, "DalroFen.dll.config");
            // Clears any context left by other tests before pointing it at the temp directory;
            // Services answers only IPluginIntegrationService.
            PluginContext.Uninitialize();
            PluginContext.Initialize(new Services(new Integration(dir)), () => { }, Nothing<Brarovo.Front.Api.V6Preview4.ILog>.Create());
            try
            {
                var log = new LogLines();
                Settings.Init(log);
                // With no config file, Init warns with the full path and writes every default, 23
                // settings.
                Assert.Contains("WARN Config file not found by path " + path, log.Lines);
                var written = XDocument.Load(path).Descendants("setting").ToDictionary(s => s.Attribute("name").Value, s => s.Element("value").Value);
                Assert.Equal(23, written.Count);

                var doc = XDocument.Load(path);
                // Keeps only AlrilixUrl and adds two settings without serializeAs, to check that
                // they are still read.
                doc.Descendants("setting").Where(s => s.Attribute("name").Value != "AlrilixUrl").Remove();
                doc.Root.Descendants("DalroFen.Properties.Settings").Single().Add(
                    new XElement("setting", new XAttribute("name", "OrdersUpdateIntervalMilliseconds"), new XElement("value", "4500")),
                    new XElement("setting", new XAttribute("name", "MultiFr"), new XElement("value", "True")));
                doc.Save(path);

                // 4500 and True are read, AlrilixUrl keeps the value written before, and the
                // missing settings are filled back in up to 23.
                Settings.Init(new LogLines());
                Assert.Equal(4500, Settings.OrdersUpdateIntervalMilliseconds);
                Assert.True(Settings.MultiFr);
                Assert.Equal(written["AlrilixUrl"], Settings.AlrilixUrl);
                Assert.Equal(23, XDocument.Load(path).Descendants("setting").Count());

                // With malformed XML, Init logs an error, keeps the values from the last good read
                // such as 4500, and leaves the file as it is.
                File.WriteAllText(path, "<configuration><applicationSettings>");
                log = new LogLines();
                Settings.Init(log);
                Assert.Equal(4500, Settings.OrdersUpdateIntervalMilliseconds);
                Assert.Contains(log.Lines, l => l.StartsWith("ERROR"));
                Assert.Equal("<configuration><applicationSettings>", File.ReadAllText(path)); // the cashier's file is left to be mended
            }
            finally
            {
                PluginContext.Uninitialize();
                Directory.Delete(dir, true);
            }
        }

        private sealed class Services : IServiceProvider
        {
            private readonly IPluginIntegrationService integration;
            public Services(IPluginIntegrationService integration) => this.integration = integration;
            /// <summary>
            /// Returns null for any other service type.
            /// </summary>
            public object GetService(Type serviceType) => serviceType == typeof(IPluginIntegrationService) ? integration : null;
        }

        private sealed class Integration : IPluginIntegrationService
        {
            private readonly string dir;
            public Integration(string dir) => this.dir = dir;
            public IDisposable AddButton(Brarovo.Front.Api.V6Preview4.UI.Button button) => throw new NotSupportedException();
            /// <summary>
            /// Config and data storage both point at the temp directory.
            /// </summary>
            public string GetConfigsDirectoryPath() => dir;
            public string GetDataStorageDirectoryPath() => dir;
        }
    }

    [Collection("PluginContext")]
    public class ConfigParserTests
    {
        /// <summary>
        /// The department the parser is asked about; entries for other departments are skipped.
        /// </summary>
        private static readonly Guid Own = Guid.NewGuid();

        /// <summary>
        /// Builds an entity with a fresh id, a revision and department-specific key/value entries.
        /// </summary>
        private static string Entity(string revision, string entries) =>
            $"<r><id>{Guid.NewGuid()}</id><revision>{revision}</revision><departmentSpecific>{entries}</departmentSpecific></r>";

        private static string Entry(Guid department, string value) => $"<k>{department}</k><v>{value}</v>";

        private static string Cred(string id, string password) => $"<braratroNetId>{id}</braratroNetId><password>{password}</password>";

        [Fact]
        public void Credentials_come_from_the_own_department_entry_with_the_entity_revision()
        {
            // The revision " 42 " is trimmed and parsed to 42, and " own-id " is trimmed too; the
            // first entry belongs to another department and is passed over.
            var xml = Entity(" 42 ", Entry(Guid.NewGuid(), Cred("other", "other-pw")) + Entry(Own, Cred(" own-id ", "pw")));

            Assert.Equal(42, ConfigParser.TryParseSettings(xml, Own, out var cred));
            // BaseUri comes from Settings.AlrilixUrl, not from the XML.
            Assert.Equal(("own-id", "pw", Settings.AlrilixUrl), (cred.Login, cred.Password, cred.BaseUri));

            // With no entry for the asked department the result is 0 and null credentials, even
            // though the XML has a revision.
            Assert.Equal(0, ConfigParser.TryParseSettings(xml, Guid.NewGuid(), out cred));
            Assert.Null(cred);
        }

        [Fact]
        public void Settings_without_usable_credentials_yield_none()
        {
            // No departments, a missing password and an unclosed root each give 0 and null instead
            // of an exception.
            var noDepartments = "<r><revision>5</revision></r>";
            var noPassword = Entity("5", Entry(Own, "<braratroNetId>own</braratroNetId>"));
            var broken = Entity("5", Entry(Own, Cred("own", "pw"))).Replace("</r>", "");

            foreach (var xml in new[] { noDepartments, noPassword, broken })
            {
                Assert.Equal(0, ConfigParser.TryParseSettings(xml, Own, out var cred));
                Assert.Null(cred);
            }
        }

        [Fact]
        public void Card_and_bonus_payment_types_are_told_apart_by_the_payment_code()
        {
            const string system = "94d7ef7b-c363-3b6b-05c9-1fee506f1416";
            var card = $"<r><braratroNetPaymentCode>CARD</braratroNetPaymentCode><paymentSystem>{system}</paymentSystem></r>";
            var bonus = $"<r><braratroNetPaymentCode /><paymentSystem>{system}</paymentSystem></r>";

            // The code reads as given, an empty element gives "", and a missing element or a
            // malformed document gives null.
            Assert.Equal("CARD", ConfigParser.GetBraratroNetPaymentCode(card));
            Assert.Equal("", ConfigParser.GetBraratroNetPaymentCode(bonus));
            Assert.Equal(system, ConfigParser.GetPaymentSystem(bonus));
            Assert.Null(ConfigParser.GetPaymentSystem("<r />"));
            Assert.Null(ConfigParser.GetBraratroNetPaymentCode("<r>"));
        }
    }

    public class BarcodeAndMoneyTests
    {
        /// <summary>
        /// A seven-digit code gets its check digit appended; a six-digit code is first prefixed
        /// with 5 to make seven digits.
        /// </summary>
        [Fact]
        public void Barcode_gets_an_ean8_check_digit_and_six_digit_codes_the_prefix_5()
        {
            // 9*3 + 6 + 3*3 + 8 + 5*3 + 0 + 7*3 = 86 -> 90 - 86 = 4
            Assert.Equal("96385074", BarcodeHelper.Sign("9638507"));
            // 5*3 + 1 + 2*3 + 3 + 4*3 + 5 + 6*3 = 60 -> 0
            Assert.Equal("51234560", BarcodeHelper.Sign("123456"));
        }

        [Fact]
        public void Money_converts_between_units_and_cents()
        {
            // 123456 cents is 1234.56 units, and the way back gives the same count.
            Assert.Equal(1234.56m, 123456L.FromCents());
            Assert.Equal(123456, 1234.56m.ToCents());
            Assert.Equal(-123456, (-1234.567m).ToCents()); // the fraction of a cent is cut off, not rounded
        }

        [Fact]
        public void Cheque_block_holds_lines_and_pairs_with_printed_sums()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // The invariant culture fixes "," as the group separator and "." as the decimal point,
            // so the printed sums are predictable; the old culture comes back in finally.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // AddLine makes a dashed fill line; AddPair puts the sum on the right, turns a
                // null left text into "", and fitLeft switches fit from right to left; WrapToSplit
                // wraps the blocks in a split element in the order they were added.
                var block = new ChequeBuilder()
                    .AddLine("f2")
                    .AddPair("f0", "Card", Money.Print(-1234.5m, 2))
                    .AddPair("f1", null, Money.Print(2.345m, 2), fitLeft: true)
                    .WrapToSplit();

                Assert.Equal(
                    "<split><f2><fill symbols=\"-\"><np /></fill></f2>" +
                    "<f0><pair left=\"Card\" right=\"-1,234.50\" fit=\"right\" /></f0>" +
                    "<f1><pair left=\"\" right=\"2.34\" fit=\"left\" /></f1></split>", // Math.Round rounds half to even
                    block.ToString(SaveOptions.DisableFormatting));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }

    public class TimeCorrectorTests
    {
        [Fact]
        public void Timeouts_are_measured_on_the_server_clock()
        {
            var corrector = new TimeCorrector();
            // The server clock is an hour ahead of the local one, and on it the request is 40
            // seconds old.
            var serverNow = DateTimeOffset.UtcNow.AddHours(1);
            var request = new OrderRequest { TimeCreated = serverNow.UtcDateTime.AddSeconds(-40) };

            // on the local clock the request was made in the future
            Assert.False(corrector.IsTimeoutExpired(request, TimeSpan.FromSeconds(30)));

            // Once server time is set, age is server now minus TimeCreated: 40 s is over 30 but
            // under 60.
            corrector.SetServerTime(serverNow);
            Assert.True(corrector.IsTimeoutExpired(request, TimeSpan.FromSeconds(30)));
            Assert.False(corrector.IsTimeoutExpired(request, TimeSpan.FromSeconds(60)));
            // GetServerUtcTime follows the server time that was set, with a few seconds allowed
            // for the test's run.
            Assert.InRange(corrector.GetServerUtcTime(), serverNow.UtcDateTime.AddSeconds(-5), serverNow.UtcDateTime.AddSeconds(5));
        }
    }

    public class OrderRequestProcessorTests
    {
        /// <summary>
        /// The captured timer callback; each call is one processing pass.
        /// </summary>
        private TimerCallback tick;
        /// <summary>
        /// Returned from the factory so the test can check that Dispose releases it.
        /// </summary>
        private readonly FakeTimer timer = new FakeTimer();

        private OrderRequestProcessor Create(params IOrderCommandProcessor[] processors) =>
            new OrderRequestProcessor(processors, (callback, due, period) => { tick = callback; return timer; });

        private static OrderRequest Request(Guid order, string command, long index, string data = null) =>
            new OrderRequest { OrderId = order, CommandType = command, Index = index, CommandData = data };

        [Fact]
        public void Requests_go_to_the_processor_of_their_command_and_are_retried_until_done()
        {
            Guid paid = Guid.NewGuid(), created = Guid.NewGuid(), unknown = Guid.NewGuid();
            // pay fails its first try and succeeds on the second; create throws on the first try,
            // but only for the created order.
            var pay = new FakeProcessor("PayOrder", r => r.TryCount >= 2);
            var create = new FakeProcessor("CreateOrder", r => r.OrderId != created || r.TryCount >= 2 ? true : throw new InvalidOperationException());
            var processor = Create(pay, create);

            // "payorder" reaches the PayOrder processor despite the case; Index ends at 7, the
            // highest index added, not 5, the last one.
            processor.AddToProcessing(Request(paid, "payorder", 7));
            processor.AddToProcessing(Request(created, "CreateOrder", 5));
            processor.AddToProcessing(Request(unknown, "Bogus", 3));
            Assert.Equal(7, processor.Index);

            // Tick 1: pay's first try fails, created's first try throws, and Bogus, which no
            // processor handles, is dropped.
            tick(null);
            processor.AddToProcessing(Request(unknown, "CreateOrder", 8)); // the unsupported request was dropped
            // Tick 2: pay and created succeed on their second try and unknown's CreateOrder
            // succeeds on its first; tick 3 finds nothing left.
            tick(null);
            tick(null);

            Assert.Equal(new[] { 1, 2 }, pay.Seen.Select(r => r.TryCount));
            // A thrown exception counts as a failed try and is retried like a false result.
            Assert.Equal(new[] { 1, 2 }, create.Seen.Where(r => r.OrderId == created).Select(r => r.TryCount));
            Assert.Equal(new[] { 1 }, create.Seen.Where(r => r.OrderId == unknown).Select(r => r.TryCount));
            Assert.Equal(8, processor.Index);

            // Disposing the processor disposes its timer.
            processor.Dispose();
            Assert.True(timer.Disposed);
        }

        [Fact]
        public void Every_request_for_an_order_or_sub_order_guest_is_kept_and_they_go_in_index_order_a_repeated_one_once()
        {
            Guid order = Guid.NewGuid(), parent = Guid.NewGuid();
            var pay = new FakeProcessor("PayOrder", r => true);
            var sub = new FakeProcessor("CreateSubOrder", r => true);
            var processor = Create(pay, sub);

            // The second request with index 2 is a repeat and runs only once.
            processor.AddToProcessing(Request(order, "PayOrder", 1));
            processor.AddToProcessing(Request(order, "PayOrder", 2));
            processor.AddToProcessing(Request(order, "PayOrder", 2));
            // All three sub-order requests for one parent are kept, whatever the guest id or JSON
            // key casing, and they run in index order.
            processor.AddToProcessing(Request(parent, "CreateSubOrder", 3, "{\"guestInfo\":{\"id\":\"g1\"}}"));
            processor.AddToProcessing(Request(parent, "CreateSubOrder", 4, "{\"GuestInfo\":{\"Id\":\"g2\"}}"));
            processor.AddToProcessing(Request(parent, "CreateSubOrder", 5, "{\"guestInfo\":{\"id\":\"g1\",\"name\":\"again\"}}"));
            Assert.Equal(5, processor.Index);
            tick(null);

            Assert.Equal(new long[] { 1, 2 }, pay.Seen.Select(r => r.Index));
            Assert.Equal(new long[] { 3, 4, 5 }, sub.Seen.Select(r => r.Index));

            // A later request runs on the next tick, and the finished ones don't run again.
            processor.AddToProcessing(Request(order, "PayOrder", 6));
            tick(null);
            Assert.Equal(new long[] { 1, 2, 6 }, pay.Seen.Select(r => r.Index));
        }

        private sealed class FakeTimer : ITimer
        {
            public bool Disposed { get; private set; }
            public void Dispose() => Disposed = true;
        }

        private sealed class FakeProcessor : IOrderCommandProcessor
        {
            private readonly Func<OrderRequest, bool> handle;

            public FakeProcessor(string command, Func<OrderRequest, bool> handle)
            {
                Command = command;
                this.handle = handle;
            }

            public string Command { get; }
            public List<OrderRequest> Seen { get; } = new List<OrderRequest>();

            public bool ProcessRequest(OrderRequest request)
            {
                // TryCount rises from one try to the next, so a copy keeps the value this try saw
                // instead of a reference that would change.
                Seen.Add(new OrderRequest { OrderId = request.OrderId, Index = request.Index, TryCount = request.TryCount });
                return handle(request);
            }
        }
    }

    /// <summary>
    /// Records each log call as its level followed by the message.
    /// </summary>
    internal sealed class LogLines : ILog
    {
        public List<string> Lines { get; } = new List<string>();
        public void Info(string message) => Lines.Add("INFO " + message);
        public void Warn(string message) => Lines.Add("WARN " + message);
        public void Error(string message) => Lines.Add("ERROR " + message);
        /// <summary>
        /// The exception is dropped, and only the message is recorded.
        /// </summary>
        public void Error(string message, Exception exception) => Lines.Add("ERROR " + message);
    }
}
