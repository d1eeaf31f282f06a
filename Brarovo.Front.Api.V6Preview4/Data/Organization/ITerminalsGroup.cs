/*
 * Serializable terminal group entity with a name, the price category it uses, an integer maximum
 * course number, flags for service printing on order exit and for asking the cashier about
 * multi-register payment, and a main terminal.
 */
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Data.Orders;

namespace Brarovo.Front.Api.V6Preview4.Data.Organization
{
  public interface ITerminalsGroup : ISerializable, IEntity
  {
    string Name { get; }

    bool ServicePrintOnOrderExit { get; }

    bool AskCashierForMultiCashRegisterPayment { get; }

    IPriceCategory PriceCategory { get; }

    int MaxCourseNumber { get; }

    /// <summary>
    /// Главный терминал группы (null, если его нет)
    /// </summary>
    ITerminal MainTerminal { get; }
  }
}
