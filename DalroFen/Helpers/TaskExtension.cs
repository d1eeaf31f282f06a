/*
 * Observes a task's fault: the continuation runs only when the task faulted, and it logs a warning
 * with the exception message.
 */
using System;
using System.Threading.Tasks;
using DalroFen.Services;

namespace DalroFen.Helpers
{
	internal static class TaskExtension
	{
		public static void IgnoreExceptions(this Task task, ILog log)
		{
			 task.ContinueWith(c => log.Warn("Ignored task exception, " + c.Exception?.Message),
				 TaskContinuationOptions.NotOnRanToCompletion
				 | TaskContinuationOptions.NotOnCanceled
				 | TaskContinuationOptions.ExecuteSynchronously);
		}
	}
}
