using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using DalroFen.Services;

namespace DalroFen
{
	/// <summary>
	/// Merges an app.config-style document with default settings: values in the config override
	/// defaults, and defaults missing from the config are written into it.
	/// </summary>
	public static class ConfigSync
	{
		public static ILog Log { private get; set; } = NullLogger.Instance;

		public static void Sync(XDocument configDocument, Dictionary<string, string> defaultValues)
		{
			var settings = configDocument.Element("configuration")?.Element("applicationSettings")?.Element("DalroFen.Properties.Settings");
			if (settings == null)
			{
				Log.Info("Config file not exists");
				settings = new XElement("DalroFen.Properties.Settings");
				var configuration = configDocument.Element("configuration");
				if (configuration == null)
					configDocument.Add(configuration = new XElement("configuration"));
				var applicationSettings = configuration.Element("applicationSettings");
				if (applicationSettings == null)
					configuration.Add(applicationSettings = new XElement("applicationSettings"));
				applicationSettings.Add(settings);
			}
			// Order matters: config values are read into the dictionary first, so only names
			// absent from the config are then added with default values.
			UpdateDefaultFromConfig(settings, defaultValues);
			UpdateConfigFromDefault(settings, defaultValues);
		}

		private static void UpdateDefaultFromConfig(XElement settings, IDictionary<string, string> defaultValues)
		{
			var existedSettings = settings.Elements().ToList();
			foreach (var element in existedSettings)
			{
				if(element.Name != "setting")
					continue;
				var name = element.Attribute("name")?.Value;
				if (name == null)
				{
					Log.Warn("Attribute name must not be empty!");
					continue;
				}
				// Names not present in the defaults are ignored, so the dictionary never gains
				// keys.
				if (!defaultValues.ContainsKey(name)) 
					continue;

				// A setting with no value element makes the stored value null.
				var value = element.Element("value")?.Value;
				// Names ending in "Key" are logged as *** instead of their value.
				Log.Info($"Setting={name} read from config. Value={(IsSecretSetting(name) ? "***" : value)}");
				defaultValues[name] = value;
			}
		}

		private static void UpdateConfigFromDefault(XElement settings, Dictionary<string, string> defaultValues)
		{
			var existedSettings = settings.Elements().ToList();
			foreach (var item in defaultValues)
			{
				// Matches on the name attribute of any child element, not only setting elements.
				var foundSetting = existedSettings.FirstOrDefault(x => x.Attribute("name")?.Value == item.Key);
				if (foundSetting == null)
				{
					settings.Add(CreateSetting(item.Key, item.Value));
					Log.Info($"Add to config new setting with name={item.Key} and value={item.Value}");
				}
			}
		}

		/// <summary>
		/// Ordinal and case-sensitive: "ApiKey" matches, "apikey" does not.
		/// </summary>
		private static bool IsSecretSetting(string name)
		{
			return name.EndsWith("Key", StringComparison.Ordinal);
		}

		private static XElement CreateSetting(string name, string value)
		{
			return new XElement("setting", new object[]
			{
				new XAttribute("name", name),
				new XAttribute("serializeAs", "String"),
				new XElement("value", value)
			});
		}
	}
}
