/*
 * Gathers host and configuration details for the plugin: which terminal and terminal group it runs
 * on, the host culture, plugin and host versions, and the payment credentials and payment type ids
 * it needs. The terminal id is parsed from a config.xml two directory levels above the host's
 * configs folder, and the group id comes from the host API; both are computed once, on first
 * access, through Lazy fields. Credentials come from plugin settings when a user id is set, and
 * otherwise from a temporary copy of the host's entities.sdf database. The payment type ids are
 * read from that same database copy.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Payments;
using DalroFen.Exceptions;
using DalroFen.Helpers;

namespace DalroFen.Services
{
    internal sealed class FrontIntegration : IFrontIntegration
    {
        /// <summary>
        /// Shared with the lazy initialisers, so every failure while resolving the terminal id is
        /// logged here.
        /// </summary>
        private readonly ILog _log;
        private readonly Lazy<string> _terminalId;
        private readonly Lazy<string> _terminalsGroupId;

        public FrontIntegration(ILog log)
        {
            _log = log;
            // Lazy defers reading the config file until TerminalId is first read, then caches the
            // result, including the empty-Guid fallback, for the life of this instance.
            _terminalId = new Lazy<string>(TryGetTerminalId);
            _terminalsGroupId = new Lazy<string>(GetHostTerminalsGroupId);
        }

        /// <summary>
        /// True when the host's terminal group has a main terminal; each call asks the host again
        /// and logs the result.
        /// </summary>
        public bool HasMainPointOfSale
        {
            get
            {
                var group = PluginContext.Operations.GetHostTerminalsGroup();
                var terminal = group.MainTerminal;
                if (terminal == null)
                {
                    _log.Warn("HostTerminalsGroup '" + group.Name + "' is not the main terminal");
                    return false;
                }
                _log.Info("HostTerminalsGroup '" + group.Name + "' is the main terminal '" + terminal.Name + "'");
                return true;
            }
        }

        public string TerminalsGroupId => _terminalsGroupId.Value;

        public string TerminalId => _terminalId.Value;

        public bool AskCashierForMultiCashRegisterPayment => PluginContext.Operations
            .GetHostTerminalsGroup().AskCashierForMultiCashRegisterPayment;

        /// <summary>
        /// Both versions are read once, from the assembly versions of the plugin type and the host
        /// API type.
        /// </summary>
        public static readonly string AppVersion = GetPluginVersion();
        public static readonly string CashVersion = GetCashVersion();

        public CultureInfo GetHostTerminalCultureInfo()
        {
            // Falls back to the process culture when the host returns no culture.
            return PluginContext.Operations.GetHostTerminalCultureInfo() ?? CultureInfo.CurrentCulture;
        }

        private static string GetHostTerminalsGroupId() => PluginContext.Operations.GetHostTerminalsGroup().Id.ToString();

        /// <summary>
        /// Reads the text between the first opening terminalId tag and the last closing terminalId
        /// tag in config.xml, because the greedy .* pattern spans everything in between, and trims
        /// it.
        /// </summary>
        private string TryGetTerminalId()
        {
            const string terminalIdRegex = @"<terminalId>(?<id>.*)<\/terminalId>";
            string configFilePath;
            string configFileContent;
            string parsedTerminalId;
            try
            {
                configFilePath = Path.Combine(GetCashServerPath(), "config.xml");
                // A missing file is only logged here; the read below then throws, and the catch
                // returns the empty-Guid string.
                if (!File.Exists(configFilePath))
                {
                    _log.Warn("Config file not found. Path: " + configFilePath);
                }
                configFileContent = File.ReadAllText(configFilePath);
                var regex = new Regex(terminalIdRegex, RegexOptions.Compiled);
                var match = regex.Match(configFileContent);
                // When nothing matches, the named group's value is an empty string, so the method
                // returns that trimmed empty value rather than the fallback.
                if (!match.Success)
                {
                    _log.Warn("Config format not recognized. Path: " + configFilePath);
                }
                parsedTerminalId = match.Groups["id"].Value.Trim();
            }
            catch (Exception exc)
            {
                _log.Error("TryGetTerminalId", exc);
                // Any failure yields the all-zero Guid as text, so callers always get a non-null
                // string.
                return Guid.Empty.ToString();
            }
            return parsedTerminalId;
        }

        /// <summary>
        /// Goes two directory levels above the host's configs directory; both config.xml and
        /// EntitiesStorage are resolved from there.
        /// </summary>
        private static string GetCashServerPath() =>
            Directory.GetParent(PluginContext.Integration.GetConfigsDirectoryPath()).Parent.FullName;

        private static string GetPluginVersion() => typeof(DalroFenPlugin).Assembly.GetName().Version.ToString();

        private static string GetCashVersion() => typeof(PluginContext).Assembly.GetName().Version.ToString();

        /// <summary>
        /// Credentials from plugin settings win whenever the user id is not blank; only then is the
        /// database consulted, and with neither source the call throws.
        /// </summary>
        public VelreniaCred GetCred()
        {
            if (!string.IsNullOrWhiteSpace(Settings.AlrilixUserId))
            {
                var cred = new VelreniaCred(Settings.AlrilixUrl, Settings.AlrilixUserId, Settings.AlrilixKey);
                _log.Info($"Default settings from the config file will be used. {cred}");
                return cred;
            }
            var result = TryGetCredentials();
            if (result != null)
            {
                _log.Info($"Settings from SDF file will be used. {result}");
                return result;
            }
            // Reached when TryGetCredentials found no usable row or failed, since it returns null
            // in both cases.
            throw new Exception("Could not read the settings from the entities.sdf file. Check the settings for payment types.");
        }

        /// <summary>
        /// Returns null rather than throwing when the card, bonus or cash id cannot be resolved.
        /// </summary>
        public SolvonorPaymentCollection GetSolvonorPayments()
        {
            if (TryGetSolvonorPayments(out var solvonorPaymentCollection))
                return solvonorPaymentCollection;
            _log.Warn("Could not read payment types from entities.sdf file.");
            return null;
        }

        /// <summary>
        /// Chooses the settings row with the highest revision that ConfigParser reports for this
        /// restaurant's department. For example, with revisions 3, 7 and 5 it keeps the row with 7.
        /// Ties keep the first row seen, and rows with revision 0 or less are never chosen because
        /// maxRevision starts at 0.
        /// </summary>
        private VelreniaCred TryGetCredentials()
        {
            try
            {
                Guid departmentId = PluginContext.Operations.GetHostRestaurant().DepartmentId;
                _log.Info($"Restaurant.DepartmentId: {departmentId}");
                // ReSharper disable once ConvertToUsingDeclaration
                using (BraratroDb sqlConn = new BraratroDb(PluginContext.Integration))
                {
                    // Filters on the settings entity type, requires both id and password tags, and
                    // excludes rows marked deleted; at most 50 rows are examined.
                    const string selectCommand = "SELECT TOP 50 [Xml] FROM [Entities] " +
                                                 "WHERE [Type]='Brarovo.CashServer.PaymentSystem.braratroNet.BraratroNetSettings' " +
                                                 "AND [Xml] LIKE '%<braratroNetId>%' " +
                                                 "AND [Xml] LIKE '%<password>%' " +
                                                 "AND NOT [Xml] LIKE '%<deleted>true%'";
                    var result = sqlConn.ExecuteCommand(selectCommand);
                    long maxRevision = 0;
                    VelreniaCred data = null;
                    // ExecuteCommand is lazy, so the database copy is created and read only while
                    // this loop runs inside the using block.
                    foreach (var row in result)
                    {
                        var revision = ConfigParser.TryParseSettings(row["Xml"], departmentId, out var cred);
                        if (revision <= maxRevision) continue;
                        maxRevision = revision;
                        data = cred;
                    }
                    return data;
                }
            }
            catch (Exception exc)
            {
                _log.Error(exc.Message, exc);
                return null;
            }
        }

        /// <summary>
        /// Needs three ids. Cash is the first enabled cash payment type from the host. Card is the
        /// single entity with a payment code, and bonus is the single entity without one whose
        /// payment system matches the constant. A second candidate for card or bonus throws, which
        /// the catch turns into a false result.
        /// </summary>
        private bool TryGetSolvonorPayments(out SolvonorPaymentCollection solvonorPayment)
        {
            try
            {
                // First() throws when no enabled cash type exists; the catch below turns that into
                // a false result.
                var cash = PluginContext.Operations.GetPaymentTypes().Where(x => x.IsEnabled)
                    .Where(x => x.Kind == PaymentTypeKind.Cash).ToArray().First().Id;
                var bonus = Guid.Empty;
                var card = Guid.Empty;
                using (var sqlConn = new BraratroDb(PluginContext.Integration))
                {
                    const string selectCommand = "SELECT TOP 3 [Id], [Xml] FROM [Entities] " +
                                                 "WHERE [Type]='Brarovo.CashServer.PaymentSystem.NonCashPaymentType' " +
                                                 "AND [Xml] LIKE '%<braratroNetPaymentCode%' " +
                                                 "AND NOT [Xml] LIKE '%<deleted>true%'" +
                                                 "AND [Xml] LIKE '%<paymentSystem>94d7ef7b-c363-3b6b-05c9-1fee506f1416</paymentSystem>%'";
                    // ToArray reads all rows while the temporary database copy still exists.
                    foreach (var row in sqlConn.ExecuteCommand(selectCommand).ToArray())
                    {
                        var code = ConfigParser.GetBraratroNetPaymentCode(row["Xml"]);
                        var id = Guid.Parse(row["Id"]);
                        if (!string.IsNullOrEmpty(code))
                        {
                            if (card != Guid.Empty) { throw new DuplicateNameException("Ambiguous card payment"); }
                            card = id;
                        }
                        else if (ConfigParser.GetPaymentSystem(row["Xml"]) == "94d7ef7b-c363-3b6b-05c9-1fee506f1416")
                        {
                            if (bonus != Guid.Empty) { throw new DuplicateNameException("Ambiguous bonus payment"); }
                            bonus = id;
                        }
                    }
                }
                // When any id stays empty the result is null, and all three values are logged so
                // the missing one can be seen.
                if (card == Guid.Empty || bonus == Guid.Empty || cash == Guid.Empty)
                {
                    solvonorPayment = null;
                    _log.Info($"cardPaymentTypeId is {card}");
                    _log.Info($"bonusPaymentTypeId is {bonus}");
                    _log.Info($"cash is {cash}");
                }
                else solvonorPayment = new SolvonorPaymentCollection(card, bonus, cash);
            }
            catch (Exception exc)
            {
                _log.Error(exc.Message, exc);
                solvonorPayment = null;
            }
            return solvonorPayment != null;
        }

        /// <summary>
        /// Gives read access to a private copy of the host's entities.sdf and deletes that copy on
        /// Dispose.
        /// </summary>
        private class BraratroDb : IDisposable
        {
            private string tmpFile;

            public BraratroDb(IPluginIntegrationService pluginIntegrationService)
            {
                // Each instance gets its own uniquely named copy path in the plugin data
                // directory.
                tmpFile = Path.Combine(pluginIntegrationService.GetDataStorageDirectoryPath(), $"tmp{Guid.NewGuid():N}.sdf");
                // The configured size is used only when it is strictly between 16 and 4091 MB;
                // otherwise 4091 is used. For example, 2000 gives 2000, while 16 or 5000 give
                // 4091.
                maxDbSizeInMb = Settings.MaxDbSizeInMb < MaxDbSizeInMbRestriction && Settings.MaxDbSizeInMb > MinDbSizeInMbRestriction
                    ? Settings.MaxDbSizeInMb : MaxDbSizeInMbRestriction;
            }

            public DbConnection CreateConnection()
            {
                // Overwrites this instance's copy on every call, so each command reads the current
                // state of the database file.
                File.Copy(Path.Combine(GetCashServerPath(), @"EntitiesStorage\Entities\entities.sdf"), tmpFile, true);
                return new SqlCeConnection(
                    $"Data Source = {tmpFile};Max Database Size = {maxDbSizeInMb};Persist Security Info=False");
            }

            /// <summary>
            /// Errors while deleting the temporary copy are swallowed, so disposal never throws.
            /// </summary>
            public void Dispose()
            {
                try
                {
                    if (File.Exists(tmpFile))
                    {
                        File.Delete(tmpFile);
                    }
                }
                catch { }
            }

            private int maxDbSizeInMb;
            private const int MaxDbSizeInMbRestriction = 4091;
            private const int MinDbSizeInMbRestriction = 16;

            /// <summary>
            /// An iterator, so nothing is copied or queried until it is enumerated. Each row is
            /// yielded as a case-insensitive dictionary from column name to the value's string
            /// form.
            /// </summary>
            public IEnumerable<Dictionary<string, string>> ExecuteCommand(string command)
            {
                using (var conn = CreateConnection())
                {
                    conn.Open();
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = command;
                        using (var myReader = cmd.ExecuteReader())
                        {
                            string[] cols = Enumerable.Range(0, myReader.FieldCount).Select(myReader.GetName).ToArray();
                            while (myReader.Read())
                                yield return cols.ToDictionary(c => c, c => myReader[c].ToString(), StringComparer.OrdinalIgnoreCase);
                        }
                    }
                    conn.Close();
                }
            }
        }
    }
}
