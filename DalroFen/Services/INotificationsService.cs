/*
 * Adds a text message at a severity level taken from MessageLevel.
 */
using DalroFen.ApiClients.Solvonor.Dto;

namespace DalroFen.Services
{
	public interface INotificationsService
	{
		void AddMessage(string message, MessageLevel level);
	}
}
