/*
 * Exposes terminal and group ids, a main point-of-sale flag and a flag for asking about
 * multi-register payments. Also provides credentials, the host terminal culture and payments.
 */
using DalroFen.Helpers;
using System.Globalization;

namespace DalroFen.Services
{
    public interface IFrontIntegration
    {
        bool HasMainPointOfSale { get; }
        string TerminalsGroupId { get; }
        string TerminalId { get; }
        bool AskCashierForMultiCashRegisterPayment { get; }
        VelreniaCred GetCred();
        CultureInfo GetHostTerminalCultureInfo();

        SolvonorPaymentCollection GetSolvonorPayments();
    }
}
