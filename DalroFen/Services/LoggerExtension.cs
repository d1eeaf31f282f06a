/*
 * Provides ReqInfo and ReqWarn helpers that prefix a message with the request index in square
 * brackets, taken from a request's Index or a result's RequestIndex; index 7 with "done" logs "[7]
 * done".
 */
using DalroFen.ApiClients.Solvonor.Dto;

namespace DalroFen.Services
{
    public static class LoggerExtension
    {
        public static void ReqInfo(this ILog log, IRequest request, string message)
        {
            log.Info($"[{request.Index}] {message}");
        }

        public static void ReqWarn(this ILog log, IRequest request, string message)
        {
            log.Warn($"[{request.Index}] {message}");
        }

        public static void ReqInfo(this ILog log, IRequestResult result, string message)
        {
            log.Info($"[{result.RequestIndex}] {message}");
        }

        public static void ReqWarn(this ILog log, IRequestResult result, string message)
        {
            log.Warn($"[{result.RequestIndex}] {message}");
        }
    }
}
