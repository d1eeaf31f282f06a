using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Data.Common;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  /// <summary>
  /// IsAutomatic, CanApplyManually, CanApplyByCardNumber and CanApplyByDiscountCard are separate
  /// flags, and nothing here forces them to agree. Check the flag for the exact way a discount is
  /// being applied. Deleted and IsActive are independent too.
  /// </summary>
  public interface IDiscountType : ISerializable, IEntity
  {
    /// <summary>
    /// Название типа скидки/наценки
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Удален ли тип скидки/наценки в учетной системе
    /// </summary>
    bool Deleted { get; }

    /// <summary>
    /// Активен ли тип скидки/наценки в учетной системе
    /// </summary>
    bool IsActive { get; }

    /// <summary>
    /// Скидка автоматическая или ручная. Ручные скидки будут доступны для ручного применения.
    /// <c>true</c>, если скидка автоматическая, <c>false</c>, если ручная
    /// </summary>
    bool IsAutomatic { get; }

    bool CanApplyManually { get; }
    
    bool CanApplyByCardNumber { get; }

    /// <summary>
    /// Указывает, нужно ли просить пользователя ввести сумму скидки/наценки, когда он пытается применить вручную такую скидку/наценку
    /// </summary>
    bool DiscountByFlexibleSum { get; }

    bool CanApplyByDiscountCard { get; }

    /// <summary>
    /// Возможность выборочного применения (если скидка/наценка не автоматическая, применяется в терминале)
    /// </summary>
    bool CanApplySelectively { get; }
  }
}
