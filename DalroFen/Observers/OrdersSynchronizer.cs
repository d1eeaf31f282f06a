/*
 * Queues changed orders and pushes their current state to the server on a timer. Every status
 * change is also forwarded to an owned OrderStatusObserver, which handles close, delete and
 * precheque events. Only orders in New or Bill status whose synchronization is allowed enter the
 * queue. Each tick takes every queued id out, sends the order, and puts the id back only when the
 * failure is judged retryable.
 */
namespace DalroFen.Observers
{
	using System;
	using System.Collections.Concurrent;
	using System.Threading;
	using System.Threading.Tasks;
	using ApiClients.Solvonor;
	using ApiClients.Solvonor.Dto;
	using Converters;
	using Helpers;
	using Brarovo.Front.Api.V6Preview4.Data.Common;
	using Brarovo.Front.Api.V6Preview4.Data.Orders;
	using Services;

	public sealed class OrdersSynchronizer : IDisposable, IOrdersSynchronizer
	{
		private readonly ITimer _timer;
		private readonly IApiClient _apiClient;
		private readonly IOrderService _orderService;
		private readonly ConcurrentDictionary<Guid, byte> _changedOrders = new ConcurrentDictionary<Guid, byte>();
		private readonly OrderStatusObserver _orderStatusObserver;
		private readonly object _lockObj = new object();

		private ILog _log = NullLogger.Instance;

		/// <summary>
		/// This property is write-only. It hands the logger on to the nested status observer as
		/// well.
		/// </summary>
		public ILog Log
		{
			set
			{
				_log = value;
				_orderStatusObserver.Log = value;
			}
		}

		public OrdersSynchronizer(IApiClient apiClient, IOrderService orderService, Func<TimerCallback, int, int, ITimer> timerFactory)
		{
			_apiClient = apiClient;
			_orderService = orderService;
			_orderStatusObserver = new OrderStatusObserver(_apiClient, orderService, timerFactory);
			_timer = timerFactory(SendOrders, Settings.OrdersUpdateIntervalMilliseconds, Settings.OrdersUpdateIntervalMilliseconds);
		}

		public void Dispose()
		{
			_orderStatusObserver?.Dispose();
			_timer?.Dispose();
		}

		public void AddOrderToSyncQueue(IOrder order)
		{
			var orderStatus = order.Status.ToDto();
			// Status changes are forwarded below even when synchronization is not allowed for this
			// order.
			if (_orderService.CheckSynchronizationAllowed(order.Id, order.OriginName))
			{
				if (orderStatus == VelreniaOrderStatus.New || orderStatus == VelreniaOrderStatus.Bill)
				{
					// The order id is the key, so several changes before a tick collapse into one
					// send.
					_changedOrders.TryAdd(order.Id, 1);
				}
			}
			else
			{
				_log.Info($"Changes in Order {order.Id} not synchronized.");
			}

			_orderStatusObserver.ProceedChanges(order.Id, orderStatus);
		}

		private void SendOrders(object state)
		{
			if (!Monitor.TryEnter(_lockObj))
			{
				return;
			}

			try
			{
				foreach (var key in _changedOrders.Keys)
				{
					var retry = true;
					// Removing the id before sending lets a change that arrives during the send
					// queue it again.
					if (_changedOrders.TryRemove(key, out _))
					{
						// Retry starts as true so that, if the lookup throws, the finally block
						// re-queues the id. The exception then ends this tick at the outer catch.
						retry = true;
						try
						{
							var order = _orderService.TryGetOrderById(key);
							if (order != null)
							{
								retry = TrySendUpdateToServer(order, key);
							}
							else
							{
								retry = false;
								_log.Info($"Order with Id {key} not found");
							}
						}
						finally
						{
							if (retry)
							{
								_changedOrders.TryAdd(key, 1);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				_log.Error("Unknown error in update of orders", e);
			}
			finally
			{
				Monitor.Exit(_lockObj);
			}
		}

		/// <summary>
		/// Returns whether to re-queue the order, not whether the send worked. It returns false on
		/// success, on cancellation and on unknown errors, and for CustomHttpException it returns
		/// that exception's own retry verdict.
		/// </summary>
		private bool TrySendUpdateToServer(VelreniaOrder order, Guid key)
		{
			try
			{
				_apiClient.SendOrdersUpdate(order);
				return false;
			}
			catch (TaskCanceledException taskCanceledException)
			{
				_log.Error($"Task canceled error in update of order {key}", taskCanceledException);
				return false;
			}
			catch (CustomHttpException customHttpException)
			{
				var retry = customHttpException.NeedRetry();
				_log.Error($"Custom Http error in update of order {key} retry: {retry}. ", customHttpException);
				return retry;
			}
			catch (Exception e)
			{
				_log.Error($"Http error in update of order {key}", e);
				return false;
			}
		}
	}
}
