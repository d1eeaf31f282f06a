/*
 * Shows a preorder dialog and a preorder-created dialog that returns a bool, and plays a
 * notification sound.
 */
using DalroFen.ApiClients.Solvonor.Dto;

namespace DalroFen.Services
{
    public interface IUiService
    {
        PreorderDialogResult ShowPreorderDialog(OrderCreateData request);
        bool ShowPreorderCreatedDialog(PreorderCreatedMessage message);
        void PlayNotificationSound();
    }
}
