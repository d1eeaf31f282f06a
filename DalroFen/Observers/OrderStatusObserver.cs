/*
 * Turns order status changes into pending server events and sends them on a timer. ProceedChanges
 * records which orders are billed and keeps at most one pending event per order, with the newest
 * replacing the older. Each tick sends the pending events and removes each one only after its call
 * succeeds, so failed sends are retried on the next tick.
 */
namespace DalroFen.Observers
{
	using System;
	using System.Collections.Concurrent;
	using System.Threading;
	using ApiClients.Solvonor;
	using ApiClients.Solvonor.Dto;
	using Services;

	public sealed class OrderStatusObserver : IDisposable
	{
		private readonly ITimer _timer;
		private readonly IApiClient _apiClient;
		private readonly IOrderService _orderService;
		private readonly ConcurrentDictionary<Guid, OrderEventStatus> _changeOrderEvents = new ConcurrentDictionary<Guid, OrderEventStatus>();
		/// <summary>
		/// Holds the orders last seen in Bill status. It is used as a concurrent set, and only the
		/// keys matter.
		/// </summary>
		private readonly ConcurrentDictionary<Guid, byte> _billedOrders = new ConcurrentDictionary<Guid, byte>();
		private readonly object _lockObj = new object();

		public ILog Log { private get; set; } = new NullLogger();

		public OrderStatusObserver(IApiClient apiClient, IOrderService orderService, Func<TimerCallback, int, int, ITimer> timerFactory)
		{
			_apiClient = apiClient;
			_orderService = orderService;
			_timer = timerFactory(TrySendEvents, Settings.OrdersUpdateIntervalMilliseconds, Settings.OrdersUpdateIntervalMilliseconds);
		}

		public void Dispose()
		{
			_timer.Dispose();
		}

		public void ProceedChanges(Guid orderId, VelreniaOrderStatus orderStatus)
		{
			switch (orderStatus)
			{
				case VelreniaOrderStatus.New:
					{
						// A precheque counts as cancelled only when the order returns to New from
						// Bill. Bill then New queues CancelledPrecheque, while New alone queues
						// nothing.
						if (_billedOrders.TryRemove(orderId, out _))
						{
							_changeOrderEvents[orderId] = OrderEventStatus.CancelledPrecheque;
						}
						break;
					}

				case VelreniaOrderStatus.Bill:
					{
						if (_billedOrders.TryAdd(orderId, 0))
						{
							Log.Info($"[{orderId}] Order added to billed");
						}

						// Billing the order again discards a pending event, such as a cancellation
						// not yet sent.
						_changeOrderEvents.TryRemove(orderId, out _);

						break;
					}
				case VelreniaOrderStatus.Closed:
					{
						if (_billedOrders.TryRemove(orderId, out _))
						{
							Log.Info($"[{orderId}] Order removed order from billed (Closed)");
						}

						_changeOrderEvents[orderId] = OrderEventStatus.CloseOrder;
						break;
					}

				case VelreniaOrderStatus.Deleted:
					{
						if (_billedOrders.TryRemove(orderId, out _))
						{
							Log.Info($"[{orderId}] Order removed from billed (Removed)");
						}

						_changeOrderEvents[orderId] = OrderEventStatus.DeleteOrder;
						break;
					}
			}
		}

		private void TrySendEvents(object state)
		{
			// A tick is skipped while the previous one is still sending, so the timer callbacks
			// never overlap.
			if (!Monitor.TryEnter(_lockObj))
			{
				return;
			}

			try
			{
				// Enumerating a ConcurrentDictionary while ProceedChanges writes to it does not
				// throw. Entries added meanwhile may or may not be seen this tick.
				foreach (var orderEvent in _changeOrderEvents)
				{
					try
					{
						var orderId = orderEvent.Key;
						var @event = orderEvent.Value;
						switch (@event)
						{
							case OrderEventStatus.CancelledPrecheque:
								{
									// Whether the plugin cancelled the cheque decides whether
									// guest checkins are kept. The cached flag is reset only after
									// the send succeeds.
									var saveGuestCheckins = _orderService.IsChequeCanceledByPlugin(orderId);
									var prechequeCancellation = new UpdateOrderPrechequeTime { PrechequeTime = null, SaveGuestCheckins = saveGuestCheckins };
									_apiClient.SendPrechequeCancellation(orderId, prechequeCancellation);
									_orderService.ResetChequeCancellationCache(orderId);
									break;
								}

							case OrderEventStatus.DeleteOrder:
								{
									_apiClient.SendOrderDelete(orderId);
									break;
								}

							case OrderEventStatus.CloseOrder:
								{
									_apiClient.SendOrderClose(orderId);
									break;
								}
						}

						// This is reached only when the send did not throw. A failing event stays
						// queued for the next tick, and the loop moves on to the other orders.
						_changeOrderEvents.TryRemove(orderId, out _);
					}
					catch (Exception e)
					{
						Log.Error($"An exception when trying to send a order event {orderEvent.Value} to a server", e);
					}
				}
			}
			finally
			{
				Monitor.Exit(_lockObj);
			}
		}

		private enum OrderEventStatus
		{
			CancelledPrecheque,
			DeleteOrder,
			CloseOrder
		}
	}
}
