/*
 * Checks a guest into an order when a six- or seven-digit code is typed as a product item's
 * comment. Each update of an order in New or Bill status is scanned. The first matching comment
 * starts a background task, which looks the user up by the code, checks them in and then pushes
 * the updated order to the server. A lock and a set of finished order-code keys stop repeated
 * updates from checking in the same code again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using DalroFen.ApiClients.Solvonor;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Helpers;
using DalroFen.Services;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using ILog = DalroFen.Services.ILog;

namespace DalroFen.Observers
{
	internal class DishCommentCheckinObserver : IDisposable
	{
		private readonly CompositeDisposable _subscriptions;
		private readonly IApiClient _apiClient;
		private readonly INotificationsService _notificationsService;
		private readonly IOrderService _orderService;
		/// <summary>
		/// The whole comment must be the code: '123456' and '1234567' match, while '12345678' and
		/// 'rpk 123456' do not.
		/// </summary>
		private readonly Regex _rpkRegex = new Regex("^[0-9]{6,7}$", RegexOptions.Compiled);
		public ILog Log { private get; set; } = NullLogger.Instance;
		private readonly object _lockObj = new object();
		/// <summary>
		/// Holds keys of the form orderId-code that are finished, either by success or by an error
		/// not worth retrying. The set is only touched while _lockObj is held.
		/// </summary>
		private readonly HashSet<string> _processedItems = new HashSet<string>();

		public DishCommentCheckinObserver(IApiClient apiClient, IOrderService orderService, INotificationsService notificationsService)
		{
			_apiClient = apiClient;
			_orderService = orderService;
			_notificationsService = notificationsService;
			_subscriptions = new CompositeDisposable
			{
				PluginContext.Notifications.OrderChanged
								.Where(o => o.EventType == EntityEventType.Updated &&
											(o.Entity.Status == OrderStatus.New || o.Entity.Status == OrderStatus.Bill))
				.Subscribe(ProcessCheckinOrder)
			};
		}

		public void Dispose()
		{
			_subscriptions.Dispose();
		}

		private void ProcessCheckinOrder(EntityChangedEventArgs<IOrder> e)
		{
			var order = e.Entity;
			if (order?.Items == null)
			{
				return;
			}

			// Deleted items are skipped. The method returns at the first match, so a second code
			// in another comment is ignored on this update.
			foreach (var item in order.Items.OfType<IOrderProductItem>().Where(i => !i.Deleted))
			{
				if (!string.IsNullOrEmpty(item.Comment?.Comment))
				{
					var match = _rpkRegex.Match(item.Comment.Comment);
					if (match.Success)
					{
						var rpk = match.Value;
						Log.Info($"Чекин в заказ {order.Number} через коментарий. РПК: {rpk}.");
						// The checkin runs on the thread pool instead of the notification thread.
						Task.Factory.StartNew(() => CheckinUserByRpk(order.Id, rpk)).IgnoreExceptions(Log);
						return;
					}
				}
			}
		}

		private void CheckinUserByRpk(Guid orderId, string rpk)
		{
			// If another checkin holds the lock, this call is dropped rather than queued. The same
			// comment is seen again on the order's next update.
			if (!Monitor.TryEnter(_lockObj))
			{
				return;
			}

			var key = $"{orderId}-{rpk}";
			var orderNumber = "";
			try
			{
				var order = _orderService.TryGetOrderById(orderId);
				if (order is null) return;
				orderNumber = order.Number;
				// A code already finished for this order stops here, so the many update events an
				// order receives do not repeat the checkin.
				if (_processedItems.Contains(key)) return;

				var rpkSigned = BarcodeHelper.Sign(rpk);
				var userProfile = _apiClient.GetSolvonorUserByRpk(rpkSigned);
				_apiClient.CheckinByUserId(orderId, userProfile.UserId, FlowType.EarlyCheckin);
				_processedItems.Add(key);
				Log.Info($"[{orderId}] {rpk} Чекин завершен успешно.");
				_notificationsService.AddMessage("Чекин совершен в заказ №" + orderNumber, MessageLevel.Notification);
				SyncAlrilixOrderSave(orderId);
			}
			catch (CustomHttpException e)
			{
				// Retryable errors are kept out of the set, so a later order update tries again.
				// Other HTTP errors count as done.
				if (!e.NeedRetry())
				{
					_processedItems.Add(key);
				}

				_notificationsService.AddMessage("Ошибка при чекине в заказ №" + orderNumber, MessageLevel.Error);
				Log.LogCustomHttpException(e, key);
			}
			catch (Exception e)
			{
				// Failures of other kinds are not recorded, so the next order update retries the
				// checkin.
				_notificationsService.AddMessage("Ошибка при чекине в заказ №" + orderNumber, MessageLevel.Error);
				Log.Error($"[{orderId}] {rpk} Error during checkin", e);
			}
			finally
			{
				Monitor.Exit(_lockObj);
			}
		}

		/// <summary>
		/// Reloads the order after a successful checkin and sends it to the server. Failures here
		/// are only logged and leave the checkin counted as done.
		/// </summary>
		private void SyncAlrilixOrderSave(Guid orderId)
		{
			try
			{
				var velreniaOrder = _orderService.TryGetOrderById(orderId);
				if (velreniaOrder is null)
				{
					Log.Warn($"Order With Id {orderId} not found");
					return;
				}

				_apiClient.SendOrdersUpdate(velreniaOrder);
			}
			catch (CustomHttpException e)
			{
				Log.LogCustomHttpException(e, $"[{orderId}] Задача синхронизации заказа с чекином провалена");
			}
			catch (Exception e)
			{
				Log.Error($"[{orderId}] Неизвестная ошибки при синхронизации заказа", e);
			}
		}
	}
}
