/*
 * Defines message severity levels and message types; the types start at 1, not 0.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DalroFen.ApiClients.Solvonor.Dto
{
	public enum MessageLevel
	{
		Notification, Warning, Error
	}

	public enum MessageType
	{
		SimpleNotification = 1,
		PreorderCreated = 2
	}
}
