/*
 * Builds a disposable point-of-sale setup for each test. It copies the example home folder into a
 * unique temp directory and patches its front.json and the plugin's XML settings, then starts a
 * `Server` on a free loopback port. `Start` launches the plugin through the host's
 * `Program.Start`. Console output is collected in a locked list, while `WaitFor`, `Last` and
 * `Logged` read the server's recorded requests and that output. The constructor must run before
 * `Start`, and `Dispose` stops the plugin and the server, then deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using BrarovoFront;
using Newtonsoft.Json.Linq;
using VelreniaServer;

namespace DalroFen.Tests
{
    /// <summary>
    /// Касса и сервис Velrenia в процессе теста: копия примерной домашней папки, стенд-ин сервера на свободном порту
    /// и плагин, запущенный стенд-ином кассы так же, как при обычном старте.
    /// </summary>
    public sealed class Pos : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name keeps each instance's files apart from those of earlier or
        /// concurrent instances.
        /// </summary>
        public readonly string Home = Path.Combine(Path.GetTempPath(), "dalrofen-" + Guid.NewGuid().ToString("N"));
        public readonly Server Server;
        /// <summary>
        /// Every access locks the list, so the log callback and the `Lines` reader never touch it
        /// at the same time.
        /// </summary>
        private readonly List<string> lines = new List<string>();
        public Front Front;
        private IFrontPlugin plugin;

        /// <summary>
        /// `changeData` edits the parsed front.json before it is written back. Entries in
        /// `settings` are applied after the defaults below, so `("CompressMenu", "False")` replaces
        /// any existing CompressMenu entry, and a later pair with the same name wins.
        /// </summary>
        public Pos(Action<JObject> changeData = null, params (string Name, string Value)[] settings)
        {
            Copy(Path.Combine(Repo(), "stubs", "BrarovoFront", "example"), Home);
            var dataPath = Path.Combine(Home, "front.json");
            var data = JObject.Parse(File.ReadAllText(dataPath));
            changeData?.Invoke(data);
            File.WriteAllText(dataPath, data.ToString());

            Server = new Server(FreePort(), "cafe-user", "cafe-secret") { Log = null };
            Server.Start();

            var config = Path.Combine(Home, "CashServer", "Plugins", "DalroFen", "DalroFen.dll.config");
            var doc = XDocument.Load(config);
            // The short millisecond intervals make the plugin's background jobs fire within a
            // test's wait, and the trailing slash is stripped from the server address.
            var all = new[] { ("AlrilixUrl", Server.BaseUrl.TrimEnd('/')), ("LongPoolingTimeoutMs", "500"), ("RequestProcessingInterval", "200"),
                ("UpdateStopListInterval", "300"), ("UpdateMenuIntervalMs", "300"), ("OrdersUpdateIntervalMilliseconds", "300") }.Concat(settings);
            var section = doc.Descendants("DalroFen.Properties.Settings").Single();
            foreach (var (name, value) in all)
            {
                // Removing every entry with this name before adding one leaves exactly one setting
                // per name.
                section.Elements("setting").Where(s => (string)s.Attribute("name") == name).Remove();
                section.Add(new XElement("setting", new XAttribute("name", name), new XElement("value", value)));
            }
            doc.Save(config);
        }

        public Pos Start()
        {
            // Clears the static plugin context so each start begins without state from an earlier
            // instance.
            PluginContext.Uninitialize();
            // The plugin instance is kept for `Dispose`, and each console line is appended under
            // the lock.
            Front = BrarovoFront.Program.Start(Home, l => { lock (lines) lines.Add(l); }, out plugin);
            return this;
        }

        public string Cashier(string command) => BrarovoFront.Program.Command(Front, command);

        /// <summary>
        /// `Single` throws when no order, or more than one order, has this number.
        /// </summary>
        public IOrder Order(int number) => Front.Operations.GetOrders().Single(o => o.Number == number);

        /// <summary>Первый запрос на путь, содержащий <paramref name="path"/>, после <paramref name="since"/>; ждёт его.</summary>
        public ReceivedRecord WaitFor(string path, long since = 0, int seconds = 15)
        {
            // Polls every 100 ms until the deadline, and the timeout message carries the whole
            // console output for diagnosis.
            var until = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < until)
            {
                var found = Server.Received(path, since).FirstOrDefault();
                if (found != null) return found;
                Thread.Sleep(100);
            }
            throw new TimeoutException("nothing received on " + path + "; log:\n" + string.Join("\n", Lines));
        }

        /// <summary>Что касса вывела в консоль (журнал плагина и сообщения кассиру) к этому моменту.</summary>
        public string[] Lines
        {
            get { lock (lines) return lines.ToArray(); }
        }

        /// <summary>
        /// Gives the highest sequence number recorded so far, or 0 when nothing was recorded;
        /// passing it as `since` makes `WaitFor` match only later requests.
        /// </summary>
        public long Last => Server.Received().Select(r => r.Seq).DefaultIfEmpty(0).Max();

        public bool Logged(string text)
        {
            return Lines.Any(l => l.Contains(text));
        }

        public void Dispose()
        {
            // `plugin` stays null when `Start` was never called.
            if (plugin != null) BrarovoFront.Program.Stop(plugin);
            Server.Stop();
            // An `IOException` while deleting is ignored, so `Dispose` still completes.
            try { Directory.Delete(Home, true); } catch (IOException) { }
        }

        /// <summary>
        /// Binding port 0 lets the OS choose a free port, which is released again before the caller
        /// binds it.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Walks up from the test binaries' directory to the first ancestor that contains a "stubs"
        /// folder.
        /// </summary>
        private static string Repo()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs"))) dir = dir.Parent;
            return dir.FullName;
        }

        /// <summary>
        /// Copies recursively; `File.Copy` without overwrite is used, so the target starts empty.
        /// </summary>
        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (var dir in Directory.GetDirectories(from)) Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }
}
