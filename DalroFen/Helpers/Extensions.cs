/*
 * Adds ILog helpers that log an exception at error level, appending either the exception's full
 * text or its socket error code to the caller's message.
 */
using System.Net.Sockets;
using DalroFen.ApiClients.Solvonor;
using DalroFen.Services;

namespace DalroFen.Helpers
{
	internal static class Extensions
	{
		public static void LogCustomHttpException(this ILog log, CustomHttpException e, string message)
		{
			log.Error($"{message}; {e}", e);
		}

		public static void LogSocketException(this ILog log, SocketException e, string message)
		{
			log.Error($"{message}; status of exception:{e.SocketErrorCode}", e);
		}
	}
}
