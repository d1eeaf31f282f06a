// Стенд-ин хоста Brarovo Front: заказы. Заказы живут в памяти; сессия правки копит изменения, SubmitChanges
// применяет их вместе и поднимает OrderChanged. Заказ, открытый на экране кассира, занят: правка его плагином
// бросает EntityAlreadyInUseException, как на настоящей кассе.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Data.DataTransferObjects;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Organization;
using Brarovo.Front.Api.V6Preview4.Data.Organization.Sections;
using Brarovo.Front.Api.V6Preview4.Data.Payments;
using Brarovo.Front.Api.V6Preview4.Data.Print;
using Brarovo.Front.Api.V6Preview4.Data.Security;
using Brarovo.Front.Api.V6Preview4.Editors;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;
using Brarovo.Front.Api.V6Preview4.Exceptions;

namespace BrarovoFront
{
	public sealed partial class Operations
	{
		public IReadOnlyList<IOrder> GetOrders() { lock (_front.Orders) return _front.Orders.ToList(); }
		public IOrder TryGetOrderById(Guid id) { lock (_front.Orders) return _front.Orders.FirstOrDefault(o => o.Id == id); }
		public IOrder GetOrderById(Guid id) => TryGetOrderById(id) ?? throw new EntityNotFoundException(id, typeof(IOrder));
		public ITable GetTableById(Guid id) => _front.Sections.SelectMany(s => s.Tables).Single(t => t.Id == id);
		public IProduct TryGetProductById(Guid id) => _front.Products.FirstOrDefault(p => p.Id == id);
		public IProduct GetProductById(Guid id) => TryGetProductById(id) ?? throw new EntityNotFoundException(id, typeof(IProduct));
		public IProductGroup GetProductGroupById(Guid id) => _front.Groups.Single(g => g.Id == id);
		public IProductSize GetProductSizeById(Guid id) => _front.Scales.Values.SelectMany(s => s).Single(s => s.Id == id);
		public IReadOnlyList<IOrderType> GetOrderTypes() => _front.OrderTypes;
		public IReadOnlyList<IRemovalType> GetActiveRemovalTypes() => _front.RemovalTypes;
		public IReadOnlyList<IAppliedDiscountItem> GetOrderAppliedDiscounts(IOrder order) => new IAppliedDiscountItem[0];
		public string TryGetOrderExternalDataByKey(Guid orderId, string key) =>
			TryGetOrderById(orderId) is IOrder o && Pos.External(o).TryGetValue(key, out var value) ? value : null;

		public IEditSession CreateEditSession() => Served.Service<IEditSession>(new EditSession(_front));

		public ISubmittedEntities SubmitChanges(ICredentials credentials, IEditSession editSession) =>
			Served.Service<ISubmittedEntities>(_front.Pos.Submit((EditSession)Served.Target(editSession)));

		public void PrintOrderItems(ICredentials credentials, IOrder order, IReadOnlyList<IOrderRootItem> items) =>
			_front.Pos.Change(order, true, () => _front.Pos.PrintItems(order, items));

		// несколько касс: заказ с блюдами разных касс делится перед оплатой
		public CheckSplitResultDto NeedToSplitOrderBeforePayment(IOrder order)
		{
			var points = _front.Pos.PointsOfSale(order);
			return new CheckSplitResultDto
			{
				CheckSplitRequiredResult = points.Count > 1 ? CheckSplitRequiredResult.Required : CheckSplitRequiredResult.Disabled,
				PointOfSale = points.Count == 1 ? points[0] : null
			};
		}

		public IReadOnlyList<IOrder> SplitOrderBetweenCashRegisters(ICredentials credentials, IOrder order) => _front.Pos.Split(order);

		public void PrintBillCheque(ICredentials credentials, IOrder order, PrinterSelectionMode mode) => _front.Pos.Bill(order, true);
		public void CancelBill(ICredentials credentials, IOrder order) => _front.Pos.CancelBill(order, true);
		public void PayOrder(ICredentials credentials, IOrder order) => _front.Pos.Pay(order, true);
		public void DeleteOrder(ICredentials credentials, IOrder order) => _front.Pos.Delete(order, true);

		public void ProcessPrepay(ICredentials credentials, IOrder order, IPaymentItem payment, ChequeAdditionalInfo info) =>
			_front.Pos.Change(order, true, () =>
			{
				Served.Of(payment)["Status"] = PaymentStatus.Processed;
				Served.Of(payment)["IsPrepay"] = true;
				Served.Of(payment)["IsProcessedExternally"] = payment.IsExternal;
			});
	}

	/// <summary>Сессия правки: изменения копятся и применяются в SubmitChanges.</summary>
	public sealed class EditSession
	{
		private readonly Front _front;
		public readonly List<Action> Changes = new List<Action>();
		public readonly HashSet<IOrder> Orders = new HashSet<IOrder>();
		public readonly List<IOrder> Created = new List<IOrder>();

		public EditSession(Front front) => _front = front;

		private void On(IOrderStub order, Action change)
		{
			if (!Created.Contains((IOrder)order)) Orders.Add((IOrder)order);
			Changes.Add(change);
		}

		public INewOrderStub CreateOrder(IReadOnlyList<ITable> tables, IUser waiter)
		{
			var order = _front.Pos.NewOrder(tables ?? new ITable[0], waiter);
			Created.Add(order);
			return (INewOrderStub)order;
		}

		public void AddOrderExternalData(string key, string value, IOrderStub order) => On(order, () => Pos.External((IOrder)order)[key] = value);
		public void ChangeOrderOriginName(string originName, IOrderStub order) => On(order, () => Served.Of(order)["OriginName"] = originName);
		public void ChangeOrderWaiter(IOrderStub order, IUser waiter) => On(order, () => Served.Of(order)["Waiter"] = waiter);
		public void SetOrderType(IOrderType type, IOrderStub order) => On(order, () => Served.Of(order)["OrderType"] = type);
		public void ChangeEstimatedOrderGuestsCount(int count, IOrderStub order) => On(order, () => Served.Of(order)["EstimatedGuestsCount"] = count);

		public INewOrderGuestItemStub AddOrderGuest(Guid id, string name, IOrderStub order)
		{
			var guest = Served.Entity<IOrderGuestItem>(null, ("Id", id), ("Name", name), ("Rank", ((IOrder)order).Guests.Count));
			On(order, () => Pos.List<IOrderGuestItem>(order, "Guests").Add(guest));
			return (INewOrderGuestItemStub)guest;
		}

		public INewOrderGuestItemStub AddOrderGuest(string name, IOrderStub order) => AddOrderGuest(Guid.NewGuid(), name, order);

		public void DeleteOrderGuest(IOrderStub order, IOrderGuestItemStub guest) => On(order, () => Pos.List<IOrderGuestItem>(order, "Guests").Remove((IOrderGuestItem)guest));

		public INewOrderProductItemStub AddOrderProductItem(decimal amount, IProduct product, IOrderStub order, IOrderGuestItemStub guest,
			IProductSize size, OrderItemCourse course, decimal? predefinedPrice)
		{
			var item = _front.Pos.NewItem<IOrderProductItem>(product, amount, size, guest, predefinedPrice,
				("AssignedModifiers", new List<IOrderModifierItem>()));
			On(order, () => Pos.List<IOrderRootItem>(order, "Items").Add(item));
			return (INewOrderProductItemStub)item;
		}

		public INewOrderCompoundItemStub AddOrderCompoundItem(IProduct product, IOrderStub order, IOrderGuestItemStub guest, IProductSize size, OrderItemCourse course)
		{
			var item = _front.Pos.NewItem<IOrderCompoundItem>(product, 1, size, guest, null,
				("Template", product.Template), ("CommonModifiers", new List<IOrderModifierItem>()));
			On(order, () => Pos.List<IOrderRootItem>(order, "Items").Add(item));
			return (INewOrderCompoundItemStub)item;
		}

		public INewOrderCompoundItemComponentStub AddPrimaryComponent(IProduct product, IOrderStub order, IOrderCompoundItemStub compoundItem, decimal? predefinedPrice)
		{
			var component = Served.Entity<IOrderCompoundItemComponent>(null, ("Id", Guid.NewGuid()), ("Product", product),
				("Price", predefinedPrice ?? product.Price), ("Modifiers", new List<IOrderModifierItem>()));
			On(order, () => Served.Of(compoundItem)["PrimaryComponent"] = component);
			return (INewOrderCompoundItemComponentStub)component;
		}

		// модификатор блюда, составного блюда (общий) или его компонента
		public INewOrderModifierItemStub AddOrderModifierItem(int amount, IProduct modifier, IProductGroup parentGroup, IOrderStub order, object parent, decimal? predefinedPrice)
		{
			var item = Served.Entity<IOrderModifierItem>(null, ("Id", Guid.NewGuid()), ("Product", modifier), ("ProductGroup", parentGroup),
				("Amount", (decimal)amount), ("Price", predefinedPrice ?? modifier.Price));
			var list = parent is IOrderProductItem ? "AssignedModifiers" : parent is IOrderCompoundItem ? "CommonModifiers" : "Modifiers";
			On(order, () => Pos.List<IOrderModifierItem>(parent, list).Add(item));
			return (INewOrderModifierItemStub)item;
		}

		public void ChangeOrderItemComment(string comment, IOrderStub order, IOrderCookingItemStub item) =>
			On(order, () => Served.Of(item)["Comment"] = Served.Entity<IOrderCookingItemComment>(null, ("Comment", comment)));

		public void DeleteOrderItem(IOrderStub order, IOrderRootItemStub item) => On(order, () => Pos.List<IOrderRootItem>(order, "Items").Remove((IOrderRootItem)item));

		public void DeletePrintedOrderItem(string comment, WriteoffOptions options, IOrderStub order, IOrderRootItemStub item) =>
			On(order, () => Served.Of(item)["Deleted"] = true);

		public void DeletePrintedOrderModifierItem(string comment, WriteoffOptions options, IOrderStub order, IOrderProductItemStub item, IOrderModifierItemStub modifier) =>
			On(order, () => Served.Of(modifier)["Deleted"] = true);

		public INewOrderCookingItemStub SplitOrderCookingItem(decimal amount, IOrderStub order, IOrderCookingItemStub cookingItem)
		{
			var source = (IOrderProductItem)cookingItem;
			var part = _front.Pos.NewItem<IOrderProductItem>(source.Product, amount, source.Size, source.Guest, source.Price,
				("AssignedModifiers", new List<IOrderModifierItem>()), ("PrintTime", source.PrintTime), ("Status", source.Status));
			On(order, () =>
			{
				Served.Of(source)["Amount"] = source.Amount - amount;
				Pos.List<IOrderRootItem>(order, "Items").Add(part);
			});
			return (INewOrderCookingItemStub)part;
		}

		public void MoveOrderItemToAnotherGuest(IOrderRootItemStub item, IOrderGuestItemStub guest, IOrderStub order) =>
			On(order, () => Served.Of(item)["Guest"] = guest);

		public void MoveOrderItemToAnotherOrder(IOrderRootItemStub item, IOrderStub source, IOrderGuestItemStub guest, IOrderStub destination)
		{
			On(destination, () => { });
			On(source, () =>
			{
				Pos.List<IOrderRootItem>(source, "Items").Remove((IOrderRootItem)item);
				Served.Of(item)["Guest"] = guest;
				Pos.List<IOrderRootItem>(destination, "Items").Add((IOrderRootItem)item);
			});
		}

		public INewPaymentItemStub AddPaymentItem(decimal sum, IPaymentItemAdditionalData data, IPaymentType type, IOrderStub order) =>
			AddPayment(sum, false, false, data, type, order);

		public INewPaymentItemStub AddExternalPaymentItem(decimal sum, bool isProcessed, IPaymentItemAdditionalData data, IPaymentType type, IOrderStub order) =>
			AddPayment(sum, true, isProcessed, data, type, order);

		private INewPaymentItemStub AddPayment(decimal sum, bool external, bool processed, object data, IPaymentType type, IOrderStub order)
		{
			var payment = Served.Entity<IPaymentItem>(null, ("Id", Guid.NewGuid()), ("Sum", sum), ("Type", type), ("AdditionalData", data),
				("IsExternal", external), ("IsProcessedExternally", processed), ("Status", processed ? PaymentStatus.Processed : PaymentStatus.New));
			On(order, () => Pos.List<IPaymentItem>(order, "Payments").Add(payment));
			return (INewPaymentItemStub)payment;
		}

		public void DeletePaymentItem(IPaymentItem payment, IOrderStub order) => On(order, () => Pos.List<IPaymentItem>(order, "Payments").Remove(payment));
		public void DeleteExternalPaymentItem(IPaymentItem payment, IOrderStub order) => DeletePaymentItem(payment, order);
	}

	/// <summary>Что вернул SubmitChanges: новые стабы - это уже сами сущности.</summary>
	public sealed class Submitted
	{
		public object Get(object stub) => stub;
	}

	/// <summary>Заказы кассы.</summary>
	public sealed class Pos
	{
		private readonly Front _front;
		private int _number;

		public Pos(Front front) => _front = front;

		/// <summary>Заказ, открытый на экране кассира.</summary>
		public IOrder OnScreen;

		public static List<T> List<T>(object entity, string name) => (List<T>)Served.Of(entity)[name];

		public static Dictionary<string, string> External(IOrder order) => (Dictionary<string, string>)Served.Of(order)["ExternalData"];

		public IOrder NewOrder(IReadOnlyList<ITable> tables, IUser waiter) => Served.Entity<IOrder>(null,
			("Id", Guid.NewGuid()), ("Number", ++_number), ("Status", OrderStatus.New), ("OpenTime", DateTime.Now), ("Tables", tables.ToList()),
			("Waiter", waiter ?? _front.Users[0]), ("Cashier", _front.Users[0]), ("Items", new List<IOrderRootItem>()),
			("Guests", new List<IOrderGuestItem>()), ("Payments", new List<IPaymentItem>()), ("Discounts", new List<IDiscountItem>()),
			("ExternalData", new Dictionary<string, string>()), ("EstimatedGuestsCount", 1));

		public T NewItem<T>(IProduct product, decimal amount, IProductSize size, IOrderGuestItemStub guest, decimal? price,
			params (string, object)[] values) =>
			Served.Entity<T>(null, values.Concat(new (string, object)[] { ("Id", Guid.NewGuid()), ("Product", product), ("Amount", amount),
				("Size", size), ("Guest", guest), ("Status", OrderItemStatus.Added),
				("Price", price ?? _front.Operations.GetPrice(product, size, null, DateTime.Now)) }).ToArray());

		public Submitted Submit(EditSession session)
		{
			lock (_front.Orders)
			{
				InUse(session.Orders);
				foreach (var order in session.Orders) Snapshot(order);
				foreach (var change in session.Changes) change();
				foreach (var order in session.Created) _front.Orders.Add(order);
			}
			foreach (var order in session.Created) Changed(order, EntityEventType.Inserted);
			foreach (var order in session.Orders) Changed(order, EntityEventType.Updated);
			return new Submitted();
		}

		/// <summary>Изменение заказа; <paramref name="byPlugin"/> - плагином, а не кассиром.</summary>
		public void Change(IOrder order, bool byPlugin, Action change)
		{
			lock (_front.Orders)
			{
				if (byPlugin) InUse(new[] { order });
				Snapshot(order);
				change();
			}
			Changed(order, EntityEventType.Updated);
		}

		// как на кассе, прочитанный заказ - снимок: правка идёт в новые списки, старые остаются у тех, кто их читает
		private static void Snapshot(IOrder order)
		{
			var values = Served.Of(order);
			foreach (var key in values.Keys.ToList())
				if (values[key] is System.Collections.IList list)
					values[key] = Activator.CreateInstance(list.GetType(), list);
		}

		private void InUse(IEnumerable<IOrder> orders)
		{
			if (OnScreen != null && orders.Contains(OnScreen))
				throw new EntityAlreadyInUseException($"Заказ №{OnScreen.Number} открыт на кассе");
		}

		private void Changed(IOrder order, EntityEventType type)
		{
			var values = Served.Of(order);
			// стоимость позиции - без модификаторов, у каждого модификатора - своя; сумма заказа - всё вместе
			decimal full = 0;
			foreach (var part in order.Items.Where(i => !i.Deleted).Select(Parts))
				full += Sum(part.Own, (decimal)Served.Of(part.Own)["Price"] * part.Amount)
					+ part.Modifiers.Where(m => !m.Deleted).Sum(m => Sum(m, m.Price * m.Amount));
			values["FullSum"] = values["ResultSum"] = full;
			values["ProcessedPaymentsSum"] = order.Payments.Where(p => p.Status == PaymentStatus.Processed).Sum(p => p.Sum);
			values["Revision"] = order.Revision + 1;
			_front.Notifications.Orders.OnNext(new EntityChangedEventArgs<IOrder>(order, type));
		}

		private static decimal Sum(object entity, decimal sum)
		{
			Served.Of(entity)["Cost"] = Served.Of(entity)["ResultSum"] = sum;
			return sum;
		}

		public void PrintItems(IOrder order, IEnumerable<IOrderRootItem> items)
		{
			foreach (var item in items)
			{
				Served.Of(item)["PrintTime"] = DateTime.Now;
				Served.Of(item)["Status"] = OrderItemStatus.PrintedNotCooking;
			}
		}

		/// <summary>Печать счёта: заказ - в статус Bill, строки плагина - перед подвалом.</summary>
		public void Bill(IOrder order, bool byPlugin)
		{
			Change(order, byPlugin, () =>
			{
				PrintItems(order, order.Items.Where(i => i.PrintTime == null));
				Served.Of(order)["Status"] = OrderStatus.Bill;
				Served.Of(order)["BillTime"] = DateTime.Now;
			});
			var lines = new List<string> { $"===== СЧЁТ, заказ №{order.Number} =====" };
			lines.AddRange(order.Items.Where(i => !i.Deleted).Select(Parts).Select(p => $"{p.Product.Name} x{p.Amount:0.###}  {Served.Of(p.Own)["ResultSum"]:0.00}"));
			lines.Add($"ИТОГО: {order.ResultSum:0.00}");
			lock (_front.Notifications.BillChequePrinting)
				foreach (var cheque in _front.Notifications.BillChequePrinting.Select(c => c.Invoke(order.Id)).ToList())
					lines.AddRange(Text(cheque.BeforeFooter));
			lines.Add("=====");
			_front.Print(string.Join(Environment.NewLine, lines));
		}

		// строки чека из разметки: пара - "слева  справа", прочее - текст
		private static IEnumerable<string> Text(XElement markup) =>
			markup == null ? Enumerable.Empty<string>() : markup.Descendants("pair").Select(p => (string)p.Attribute("left") + "  " + (string)p.Attribute("right"));

		public void CancelBill(IOrder order, bool byPlugin) => Change(order, byPlugin, () =>
		{
			Served.Of(order)["Status"] = OrderStatus.New;
			Served.Of(order)["BillTime"] = null;
		});

		public List<IPointOfSale> PointsOfSale(IOrder order) =>
			order.Items.Where(i => !i.Deleted).Select(i => _front.PointOfSale(Parts(i).Product)).Where(p => p != null).Distinct().ToList();

		/// <summary>Позиция заказа: что несёт цену (блюдо или основной компонент составного блюда), блюдо, модификаторы, количество.</summary>
		public static (object Own, IProduct Product, IEnumerable<IOrderModifierItem> Modifiers, decimal Amount) Parts(IOrderRootItem item) =>
			item is IOrderCompoundItem c
				? (c.PrimaryComponent, c.PrimaryComponent.Product, c.CommonModifiers.Concat(c.PrimaryComponent.Modifiers), 1m)
				: (item, ((IOrderProductItem)item).Product, ((IOrderProductItem)item).AssignedModifiers, ((IOrderProductItem)item).Amount);

		/// <summary>Делит заказ по кассам: блюда других касс уходят в новые заказы за тем же столом.</summary>
		public IReadOnlyList<IOrder> Split(IOrder order)
		{
			var parts = new List<IOrder> { order };
			foreach (var point in PointsOfSale(order).Skip(1))
			{
				var session = new EditSession(_front);
				var part = (IOrder)session.CreateOrder(order.Tables, order.Waiter);
				if (order.OrderType != null) session.SetOrderType(order.OrderType, part);
				var guest = session.AddOrderGuest(order.Guests.FirstOrDefault()?.Name ?? "Гость 1", part);
				foreach (var item in order.Items.Where(i => !i.Deleted && _front.PointOfSale(Parts(i).Product) == point))
					session.MoveOrderItemToAnotherOrder(item, order, guest, part);
				session.Changes.Add(() => Served.Of(part)["Status"] = order.Status);
				Submit(session);
				parts.Add(part);
			}
			_front.Notifications.Split.OnNext((order, parts.Select(p => p.Id).ToArray(), order.Cashier));
			return parts;
		}

		public void Pay(IOrder order, bool byPlugin) => Change(order, byPlugin, () =>
		{
			var point = PointsOfSale(order).FirstOrDefault();
			// кассир берёт остаток наличными
			var rest = order.ResultSum - order.Payments.Sum(p => p.Sum);
			if (!byPlugin && rest > 0)
				List<IPaymentItem>(order, "Payments").Add(Served.Entity<IPaymentItem>(null, ("Id", Guid.NewGuid()), ("Sum", rest),
					("Type", _front.PaymentTypes.First(t => t.Kind == PaymentTypeKind.Cash)), ("Status", PaymentStatus.Processed)));
			foreach (var payment in order.Payments) Served.Of(payment)["PointOfSale"] = point;
			Served.Of(order)["Status"] = OrderStatus.Closed;
			Served.Of(order)["CloseTime"] = DateTime.Now;
		});

		public void Delete(IOrder order, bool byPlugin) => Change(order, byPlugin, () => Served.Of(order)["Status"] = OrderStatus.Deleted);
	}
}
