using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Data.Common;

namespace Brarovo.Front.Api.V6Preview4.Data.Organization
{
  /// <summary>
  /// Ресторан
  /// </summary>
  public interface IRestaurant : ISerializable, IEntity
  {
    string CompanyName { get; }

    Guid DepartmentId { get; }

    /// <summary>
    /// With IsRoundingDownOrderSum on, the summary's rounding to tens turns a sum of 127 into 120.
    /// </summary>
    ICurrencySettings Currency { get; }

    /// <summary>
    /// Округлять конечную сумму заказа до десятков
    /// </summary>
    bool IsRoundingDownOrderSum { get; }

    /// <summary>
    /// Округлять цену за единицу (действует только для элементов, в цену которых включен налог,
    /// и округление которых до десятков не приведёт к тому, что цена за единицу станет 0)
    /// </summary>
    bool IsRoundingPricePerUnit { get; }

    /// <summary>
    /// Требует ли ресторан заполнять типы заказов
    /// </summary>
    OrderTypeFillRequirements OrderTypeFillRequirements { get; }

    /// <summary>
    /// NotAllowed (0) is the value when unset.
    /// </summary>
    CanDeleteOrdersOutOfCafeSession CanDeleteOrdersOutOfCafeSession { get; }
  }
}
