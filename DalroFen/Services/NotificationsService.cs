/*
 * Routes a message to the plugin host's notification, warning or error display according to its
 * level, labelling each with the application name from the UI resources.
 */
using System;
using DalroFen.ApiClients.Solvonor.Dto;

namespace DalroFen.Services
{
    public class NotificationsService : INotificationsService
    {
        public void AddMessage(string message, MessageLevel level)
        {
            // Each level maps to exactly one host call, and the message text is passed through
            // unchanged.
            switch (level)
            {
                case MessageLevel.Notification:
                    Brarovo.Front.Api.V6Preview4.PluginContext.Operations.AddNotificationMessage(message,
                        RendaRa.UI.Properties.Resources.AppName, null);
                    break;
                case MessageLevel.Warning:
                    Brarovo.Front.Api.V6Preview4.PluginContext.Operations.AddWarningMessage(message,
                        RendaRa.UI.Properties.Resources.AppName, null);
                    break;
                case MessageLevel.Error:
                    Brarovo.Front.Api.V6Preview4.PluginContext.Operations.AddErrorMessage(message,
                        RendaRa.UI.Properties.Resources.AppName, null);
                    break;
                // A level outside the three handled values throws instead of being shown.
                default:
                    throw new ArgumentOutOfRangeException(nameof(level), level, null);
            }
        }
    }
}
