/*
 * Holds plugin configuration in a static dictionary of named string values that starts out filled
 * with defaults. Init loads the XML config file from the host's config directory, hands it and the
 * dictionary to ConfigSync, then writes the document back. Each property looks up its value by its
 * own name and parses it on every access.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using DalroFen.Services;
using Brarovo.Front.Api.V6Preview4;
using ILog = DalroFen.Services.ILog;

namespace DalroFen
{
	/// <summary>
	///   Класс параметров
	/// </summary>
	internal static class Settings
	{
		/// <summary>
		/// Keys come from nameof, so renaming a property renames its config key. Values are kept as
		/// strings and parsed on read: a bool must be True or False in any letter case and an int a
		/// plain integer, otherwise the property throws when read.
		/// </summary>
		private static readonly Dictionary<string, string> Default =
			new Dictionary<string, string>
			{
				{nameof(OrdersUpdateIntervalMilliseconds), "3000"},
				{nameof(AlrilixUserId), ""},
				{nameof(AlrilixKey), ""},
				{nameof(AlrilixUrl), "http://checkin-service.example:9010"},
				{nameof(RequestProcessingInterval), "1000"},
				{nameof(LongPoolingTimeoutMs), "20000"},
				{nameof(UpdateMenuIntervalMs), "60000"},
				{nameof(MenuSync), "True"},
				{nameof(UpdateStopListInterval), "10000"},
				{nameof(CompressMenu), "True"},
				{nameof(CheckinByNfcReader), "False"},
				{nameof(CheckinByComment), "False"},
				{nameof(HttpRequestTimeoutMs), "15000"},
				{nameof(RunOnlyOnMainPointOfSale), "True"},
				{nameof(MultiFr), ""},
				{nameof(Preorder), "True"},
				{nameof(UseNativeLibraries), "True"},
				{nameof(PlayPreorderSound), "True"},
				{nameof(OrderPay), "True" },
				{nameof(NeedToSendElectronicCheque), "True" },
				{nameof(UpdateWaitersIntervalMs), "60000"},
				{nameof(MaxDbSizeInMb), "512"},
				{nameof(MaxPeriodForHandlingOrdersInDays), "7"},
			};

		/// <summary>
		/// Читать параметры для плагина.
		/// </summary>
		public static void Init(ILog log)
		{
			// The file name is fixed, and its location depends only on the host's config
			// directory.
			var newConfigFilePath = Path.Combine(PluginContext.Integration.GetConfigsDirectoryPath(), "DalroFen.dll.config");
			var doc = new XDocument();
			// There are three cases. If the file is missing, a new empty document is synced and
			// then saved, which creates the file. If the file loads, it is synced and saved back.
			// If it exists but fails to load, doc becomes null, ConfigSync gets a fresh document,
			// and the save is skipped, leaving the file untouched.
			if (File.Exists(newConfigFilePath))
			{
				doc = TryReadFromExistingConfigFile(log, newConfigFilePath);
			}
			else
			{
				log.Warn("Config file not found by path " + newConfigFilePath);
			}

			ConfigSync.Log = log;
			ConfigSync.Sync(doc ?? new XDocument(), Default);
			log.Info($"Config file: {newConfigFilePath}");
			doc?.Save(newConfigFilePath);
		}

		/// <summary>
		/// Logs any load error and returns null, which Init then treats as the signal not to save.
		/// </summary>
		private static XDocument TryReadFromExistingConfigFile(ILog log, string newConfigFilePath)
		{
			try
			{
				log.Info("Config on the path=" + newConfigFilePath + " found");
				return XDocument.Load(newConfigFilePath);
			}
			catch (System.Exception ex)
			{
				log.Error(ex.Message, ex);
			}

			return null;
		}

		/// <summary>
		/// Parsed again on every read; a stored "3000" yields 3000 and a non-numeric value throws
		/// FormatException.
		/// </summary>
		public static int OrdersUpdateIntervalMilliseconds => int.Parse(Default[nameof(OrdersUpdateIntervalMilliseconds)]);

		public static string AlrilixUserId => Default[nameof(AlrilixUserId)];

		public static string AlrilixKey => Default[nameof(AlrilixKey)];

		public static string AlrilixUrl => Default[nameof(AlrilixUrl)];
		
		public static int RequestProcessingInterval => int.Parse(Default[nameof(RequestProcessingInterval)]);

		public static int LongPoolingTimeoutMs => int.Parse(Default[nameof(LongPoolingTimeoutMs)]);

		public static int UpdateMenuIntervalMs => int.Parse(Default[nameof(UpdateMenuIntervalMs)]);

		public static bool MenuSync => bool.Parse(Default[nameof(MenuSync)]);

		public static int UpdateStopListInterval => int.Parse(Default[nameof(UpdateStopListInterval)]);
			
		public static bool CompressMenu => bool.Parse(Default[nameof(CompressMenu)]);
		public static bool CheckinByNfcReader => bool.Parse(Default[nameof(CheckinByNfcReader)]);

		public static bool CheckinByComment => bool.Parse(Default[nameof(CheckinByComment)]);

		public static int HttpRequestTimeoutMs => int.Parse(Default[nameof(HttpRequestTimeoutMs)]);

		public static bool RunOnlyOnMainPointOfSale => bool.Parse(Default[nameof(RunOnlyOnMainPointOfSale)]);
		
		/// <summary>
		/// An empty value yields null, meaning auto-detect; "true" or "False" in any letter case
		/// parse normally, and any other text throws FormatException.
		/// </summary>
		public static bool? MultiFr => Default[nameof(MultiFr)] == "" ? (bool?) null : bool.Parse(Default[nameof(MultiFr)]);

		public static bool Preorder => bool.Parse(Default[nameof(Preorder)]);
		
		public static bool UseNativeLibraries => bool.Parse(Default[nameof(UseNativeLibraries)]);
		
		public static bool PlayPreorderSound => bool.Parse(Default[nameof(PlayPreorderSound)]);

		public static bool OrderPay => bool.Parse(Default[nameof(OrderPay)]);
		public static bool NeedToSendElectronicCheque => bool.Parse(Default[nameof(NeedToSendElectronicCheque)]);
		public static int UpdateWaitersIntervalMs => int.Parse(Default[nameof(UpdateWaitersIntervalMs)]);
		public static int MaxDbSizeInMb => int.Parse(Default[nameof(MaxDbSizeInMb)]);
		public static int MaxPeriodForHandlingOrdersInDays => int.Parse(Default[nameof(MaxPeriodForHandlingOrdersInDays)]);
	}
}
