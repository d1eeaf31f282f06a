/*
 * JSON helpers built on JsonConvert. TryDeserialize returns null instead of throwing and reports
 * the failure through the static Log, which is NullLogger.Instance until it is assigned.
 */
using System;
using Newtonsoft.Json;
using DalroFen.Services;

namespace DalroFen.Helpers
{
	public static class JsonHelper
	{
		public static T TryDeserialize<T>(this string args) where T : class
		{
			try
			{
				return JsonConvert.DeserializeObject<T>(args);
			}
			catch (Exception e)
			{
				Log.Error("Error while trying to deserialize arguments", e);
				return default(T);
			}
		}

		public static string Serialize<T>(this T item) where T : class => JsonConvert.SerializeObject(item);

		public static ILog Log { private get; set; } = NullLogger.Instance;
	}
}
