/*
 * Serializable cooking item built from a never-null template, with a required primary component
 * and an optional secondary one. It keeps its assigned common modifiers apart from four never-null
 * lists of available modifiers, which split common from component modifiers and simple from group
 * modifiers.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface IOrderCompoundItem : IOrderCookingItem, IOrderCompoundItemStub, ISerializable
  {
    [NotNull]
    ICompoundItemTemplate Template { get; }

    [NotNull]
    IOrderCompoundItemComponent PrimaryComponent { get; }

    [CanBeNull]
    IOrderCompoundItemComponent SecondaryComponent { get; }

    [NotNull]
    IReadOnlyList<IOrderModifierItem> CommonModifiers { get; }

    [NotNull]
    IReadOnlyList<IFixedSimpleModifier> AvailableCommonSimpleModifiers { get; }

    [NotNull]
    IReadOnlyList<IFixedGroupModifier> AvailableCommonGroupModifiers { get; }

    [NotNull]
    IReadOnlyList<IFixedSimpleModifier> AvailableComponentSimpleModifiers { get; }

    [NotNull]
    IReadOnlyList<IFixedGroupModifier> AvailableComponentGroupModifiers { get; }
  }
}
