/*
 * Declares the order store over the front API. It covers lookups of orders by id, table number or
 * external id, of products and sizes, and of external data. It also bills, optionally with
 * dividing, cancels a bill, and edits guests, waiters, order types and dishes. Editing methods
 * take an IEditSession obtained from CreateEditSession together with order stubs. SaveOrderChanges
 * and SaveChanges take the same session.
 */
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Services;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Organization;
using Brarovo.Front.Api.V6Preview4.Data.Organization.Sections;
using Brarovo.Front.Api.V6Preview4.Data.Security;
using Brarovo.Front.Api.V6Preview4.Data.View;
using Brarovo.Front.Api.V6Preview4.Editors;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;
using System;
using System.Collections.Generic;

namespace DalroFen.Repositories
{
	public interface IOrdersRepository
	{
		IReadOnlyList<IOrder> GetOrders();
		IReadOnlyList<IOrder> GetOrdersByTableNumber(int tableNumber);
		IOrder TryGetOrderById(Guid id);
		IProduct GetProductById(Guid id);
		IProductSize GetProductSizeById(Guid id);
		VelreniaOrder TryBillOrder(Guid orderId);
		VelreniaOrder BillOrder(Guid orderId);
		DividedOrder[] BillWithDivide(Guid orderId);
		bool CancelBillOrder(Guid id);
		void SetWaiter(IEditSession editSession, IOrderStub orderStub, IUser waiter);
		INewOrderGuestItemStub AddGuestToOrder(IEditSession editSession, GuestInfo guest, IOrderStub orderStub);
		IOrder SaveOrderChanges(IEditSession editSession, INewOrderStub orderStub);
		ISubmittedEntities SaveChanges(IEditSession editSession);
		
		/// <summary>
		/// This overload builds a VelreniaOrder from request data; the next one instead creates a
		/// new order stub inside an edit session for a given table and external order id.
		/// </summary>
		VelreniaOrder CreateOrder(OrderCreateData request);
		INewOrderStub CreateOrder(IEditSession editSession, Guid externalOrderId, ITable table);
	    IEditSession CreateEditSession();
        /// <summary>
        /// The source is an already saved IOrder, while the destination is a stub order and guest
        /// in the same edit session, so the move takes part in that session.
        /// </summary>
        void MoveDishes(IEditSession editSession, IOrder sourceOrder, IOrderStub destOrder, IOrderGuestItemStub destGuest, IEnumerable<TransferDish> transferableDishes);
		IOrder TryFindOrderByExternalId(Guid requestId);
		string TryGetOrderExternalDataByKey(IOrder order, string key);
		bool AddOrderExternalData(Guid orderId, string key, string value);
		IEnumerable<Guid> GetOrderItemIds(Guid orderId);
		Guid[] GetAllActiveOrders(DateTime? dateFrom = null);
		DividedOrder TryGetDividedOrderById(Guid suborderId);
		void SetOrderType(IEditSession editSession, INewOrderStub subOrderStub, IOrderType sourceOrderOrderType);
		void DeleteOrder(Guid orderId);
		Guid FindGuestWithMinimumItems(IOrder order);
		void DeleteGuest(IOrder order, Guid guestId);
	}
}
