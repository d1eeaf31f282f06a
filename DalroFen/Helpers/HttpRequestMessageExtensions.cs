/*
 * Helpers for HTTP calls: they reduce aggregate exceptions to a root cause, decide whether a
 * CustomHttpException is worth retrying, turn a non-success response into that exception, and read
 * a JSON body into a typed object. CustomEnsureSuccessStatusCode throws the exception that
 * NeedRetry and IsClientSessionExpired later inspect. A retry is chosen for 401, 403 and any
 * status code of 500 or above.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using DalroFen.ApiClients.Solvonor;
using Newtonsoft.Json;
using System.IO;

namespace DalroFen.Helpers
{
	internal static class HttpRequestMessageExtensions
	{
		public static Exception Unwrap(this Exception e)
		{
			if (!(e is AggregateException exception))
			{
				return e;
			}

			var flatten = exception.Flatten();
			// Several flattened inner exceptions have no single cause, so the flattened aggregate
			// itself is returned.
			if (flatten.InnerExceptions.Count > 1)
			{
				return flatten;
			}

			// A single inner exception is followed down its InnerException chain; for example,
			// Aggregate(Http(Socket)) yields the SocketException.
			return GetLowestInnerException(flatten.InnerExceptions[0]);
		}

		private static Exception GetLowestInnerException(Exception e)
		{
			while (true)
			{
				if (e.InnerException == null)
				{
					return e;
				}

				e = e.InnerException;
			}
		}

		/// <summary>
		/// Проверка нужно ли выполнять повторную попытку отправки сообщения.
		/// </summary>
		public static bool NeedRetry(this CustomHttpException httpEx)
		{
			return httpEx.IsClientSessionExpired() || httpEx.IsServerError();
		}

		public static bool IsClientSessionExpired(this CustomHttpException exception)
		{
			if (exception == null)
			{
				return false;
			}
			return exception.StatusCode == System.Net.HttpStatusCode.Forbidden
				|| exception.StatusCode == System.Net.HttpStatusCode.Unauthorized;
		}

		private static bool IsServerError(this CustomHttpException exception)
		{
			if (exception == null)
			{
				return false;
			}
			return (int)exception.StatusCode >= 500;
		}

		public static async Task<T> EffectiveGetContent<T>(this HttpResponseMessage response)
		{
			try
			{
				using (var stream = await response.Content.ReadAsStreamAsync())
				{
					using (var reader = new StreamReader(stream))
					{
						using (JsonReader jsonReader = new JsonTextReader(reader))
						{
							var serializer = new JsonSerializer();
							return serializer.Deserialize<T>(jsonReader);
						}
					}
				}
			}
			catch (JsonException e)
			{
				// JSON errors are rethrown as InvalidDataException, so callers see one exception
				// type for a malformed body; other errors, such as I/O ones, propagate unchanged.
				throw new InvalidDataException($"Json deserialization exception: {e.Message}", e);
			}
		}

		public static HttpResponseMessage CustomEnsureSuccessStatusCode(this HttpResponseMessage response)
		{
			if (!response.IsSuccessStatusCode)
			{
				throw new CustomHttpException(response.StatusCode, response.ReasonPhrase,
					response.RequestMessage?.RequestUri);
			}

			return response;
		}
	}
}
