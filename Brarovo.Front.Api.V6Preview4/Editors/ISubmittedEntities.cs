/*
 * Declares lookups that turn each stub kind (orders, order items, delivery orders, reserves,
 * streets, clients, payment items) into its matching entity interface, plus a revision query by
 * entity id.
 */
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Brd;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Payments;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;

namespace Brarovo.Front.Api.V6Preview4.Editors
{
	public interface ISubmittedEntities
	{
		/// <summary>
		/// The entity kind comes only from the type argument T, which must implement IEntity; the
		/// int revision is for the entity with that Guid.
		/// </summary>
		int GetRevision<T>(System.Guid id) where T : IEntity;
		
		/// <summary>
		/// The compiler picks the overload from the stub's static type. The NotNull mark says every
		/// stub passed in must be non-null. Each overload returns the entity interface paired with
		/// its stub kind.
		/// </summary>
		IOrderGuestItem         Get([NotNull] INewOrderGuestItemStub         entityStub);
		IOrderCombo             Get([NotNull] INewOrderComboStub             entityStub);
        IOrderRootItem          Get([NotNull] INewOrderRootItemStub          entityStub);
		IOrderCookingItem       Get([NotNull] INewOrderCookingItemStub       entityStub);
		IOrderProductItem       Get([NotNull] INewOrderProductItemStub       entityStub);
		IOrderServiceItem       Get([NotNull] INewOrderServiceItemStub       entityStub);
		IOrderCompoundItem      Get([NotNull] INewOrderCompoundItemStub      entityStub);
		IOrderCompoundItemComponent Get([NotNull] INewOrderCompoundItemComponentStub entityStub);
		IOrderModifierItem      Get([NotNull] INewOrderModifierItemStub      entityStub);
		IOrder                  Get([NotNull] INewOrderStub                  entityStub);
		IDeliveryOrder          Get([NotNull] INewDeliveryOrderStub          entityStub);
		IReserve                Get([NotNull] INewReserveStub                entityStub);
		IStreet                 Get([NotNull] INewStreetStub                 entityStub);
		IClient                 Get([NotNull] INewClientStub                 entityStub);
		IPaymentItem            Get([NotNull] INewPaymentItemStub            entityStub);
    }
}
