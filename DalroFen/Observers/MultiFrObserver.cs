/*
 * Runs two retry queues on a periodic timer. One holds orders waiting for
 * _multiFrOrderItemsBinding.TryAddParentId; the other holds divided orders whose suborders must be
 * reported to the server through IApiClient. Init seeds the first queue with active orders from
 * the configured number of recent days, AddNewOrderToProcessing adds single orders, and
 * SaveDividedInfo queues a divide event and starts an immediate pass. Each pass removes an entry
 * before handling it and puts it back when handling fails or is incomplete, so an entry stays
 * queued until it succeeds. A lock taken with TryEnter lets only one pass run at a time, and
 * Dispose stops the timer.
 */
using System;
using DalroFen.ApiClients.Solvonor;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Services;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Security;
using TimerCallback = System.Threading.TimerCallback;
using System.Threading;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;

namespace DalroFen.Observers
{
	public sealed class MultiFrObserver : IDisposable
	{
		private readonly IMultiFrOrderItemsBinding _multiFrOrderItemsBinding;
		private readonly ITimer _timer;
		/// <summary>
		/// Maps a parent order id to its suborder ids while the event waits for a successful send.
		/// </summary>
		private readonly ConcurrentDictionary<Guid, Guid[]> _dividedOrders = new ConcurrentDictionary<Guid, Guid[]>();
		/// <summary>
		/// Used as a concurrent set of order ids; the byte value carries no meaning.
		/// </summary>
		private readonly ConcurrentDictionary<Guid, byte> _notProcessedOrders = new ConcurrentDictionary<Guid, byte>();
		private readonly int _maxPeriodForHandlingOrdersInDays;
		private readonly IApiClient _apiClient;
		private readonly IDivideOrderService _divideOrderService;

		private readonly object _lockObj = new object();


		public ILog Log { private get; set; } = new NullLogger();

		public MultiFrObserver(IApiClient apiClient,
			IDivideOrderService divideOrderService,
			IMultiFrOrderItemsBinding multiFrOrderItemsBinding, Func<TimerCallback, int, int, ITimer> timerFactory)
		{
			_apiClient = apiClient;
			_divideOrderService = divideOrderService;

			_multiFrOrderItemsBinding = multiFrOrderItemsBinding;
			_timer = timerFactory(TryProcessNewOrders, Settings.OrdersUpdateIntervalMilliseconds, Settings.OrdersUpdateIntervalMilliseconds);
			_maxPeriodForHandlingOrdersInDays = Settings.MaxPeriodForHandlingOrdersInDays;
		}

		public void Dispose()
		{
			_timer.Dispose();
		}

		public void Init()
		{
			try
			{
				var fromDate = GetDateFromForHandlingNewOrders();
				Log.Info($"MultiFrObserver. Scan all orders started. MaxHandlingTimeForOrders = {fromDate:dd.MM.yy HH:mm}");
				foreach (var activeOrder in _divideOrderService.GetAllActiveOrders(fromDate))
				{
					AddNewOrderToProcessing(activeOrder);
				}
				Log.Info($"{nameof(MultiFrObserver)} Scan all orders completed. ActiveOrdersCount: {_notProcessedOrders.Count}");
			}
			catch (Exception ex)
			{
				Log.Error("MultiFrObserver. Scan all orders error", ex);
			}
		}

		public void AddNewOrderToProcessing(Guid orderId)
		{
			// TryAdd makes repeated adds of the same id harmless, and only the first add is
			// logged.
			if (_notProcessedOrders.TryAdd(orderId, 1))
			{
				Log.Info($"ProcessNewOrders started for order {orderId}");
			}
		}

		private void TryProcessNewOrders(object state)
		{
			// A tick that finds a pass already running returns at once instead of waiting, so
			// passes never overlap.
			if (!Monitor.TryEnter(_lockObj))
			{
				return;
			}

			try
			{
				TryProcessNewOrders();
				TrySendDividedEvents();
			}
			finally
			{
				Monitor.Exit(_lockObj);
			}
		}

		private void TryProcessNewOrders()
		{
			try
			{
				// Keys is a snapshot, so ids added during the loop wait for the next pass;
				// TryRemove skips an id that is no longer present.
				foreach (var orderId in _notProcessedOrders.Keys)
				{
					if (_notProcessedOrders.TryRemove(orderId, out _))
					{
						var retry = true;
						try
						{
							var completed = _multiFrOrderItemsBinding.TryAddParentId(orderId);

							// A false result or an exception leaves retry true, so the order is
							// queued again for the next tick.
							retry = !completed;
							if (completed)
							{
								Log.Info($"ProcessNewOrders completed for order {orderId}");
							}
						}
						catch (Exception e)
						{
							Log.Error($"TryProcessNewOrders error for order {orderId}", e);
						}
						finally
						{
							if (retry)
							{
								_notProcessedOrders.TryAdd(orderId, 1);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				Log.Error("TryProcessNewOrders error", e);
			}
		}

		public void SaveDividedInfo((IOrder Order, Guid[] Orders, IUser User) t)
		{
			Log.Info($"OrderDivide event fired for order: {t.Order.Id} suborders:{string.Join(",", t.Orders)}");
			// Events the divide service rejects are dropped, and TryAdd ignores a second event for
			// a parent id that is already queued.
			if (_divideOrderService.CheckSynchronizationAllowed(t.Order.Id))
			{
				if (_dividedOrders.TryAdd(t.Order.Id, t.Orders))
				{
					// Passing null calls the locked overload, so this run may be skipped if a pass
					// is in progress; the event then waits for the next tick.
					Task.Run(() => TryProcessNewOrders(null));
				}
			}
			else
			{
				Log.Warn($"OrderDivide event for Order {t.Order.Id} ignored. Synchronization not allowed.");
			}
		}

		private void SendDividedEventToServer(Guid mainOrderId, Guid[] suborders)
		{
			var orders = suborders.Select(_divideOrderService.LoadDividedOrder).ToArray();
			var e = new OrderDividedEvent
			{
				ParentOrderId = mainOrderId,
				Orders = orders
			};
			_apiClient.SendOrderDivided(e);
		}

		private void TrySendDividedEvents()
		{
			try
			{
				foreach (var mainOrderId in _dividedOrders.Keys)
				{
					if (_dividedOrders.TryRemove(mainOrderId, out var suborders))
					{
						var retry = true;
						try
						{
							try
							{
								SendDividedEventToServer(mainOrderId, suborders);
								retry = false;
							}
							catch (Exception e)
							{
								Log.Error($"SendDividedEventToServer error. mainOrderId: {mainOrderId}", e);
							}
						}
						finally
						{
							if (retry)
							{
								// Re-adding after a failed send keeps the event queued, so the
								// send is repeated on each tick until it succeeds.
								_dividedOrders.TryAdd(mainOrderId, suborders);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				Log.Error("TryProcessDividedOrders error", e);
			}
		}

		private DateTime GetDateFromForHandlingNewOrders()
		{
			return DateTime.Now.AddDays(-_maxPeriodForHandlingOrdersInDays);
		}
	}
}
