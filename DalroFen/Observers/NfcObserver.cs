/*
 * Checks a guest into the open order when a sixteen-digit code arrives through a keyboard
 * listener. Screen-change notifications track the open order and reset the listener. When a
 * received code matches the pattern, it is announced and then sent to the API on a background
 * task. The result is shown as a notification.
 */
using System;
using System.Reactive.Disposables;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BeOpen.Devices.KeyboardListener;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Screens;
using DalroFen.ApiClients.Solvonor;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Helpers;
using DalroFen.Services;
using ILog = DalroFen.Services.ILog;

namespace DalroFen.Observers
{
	using System.Reactive.Linq;

	internal  class NfcObserver : IDisposable
	{
		private readonly KeyboardListener _listener;
		private readonly CompositeDisposable _subscriptions;
		private readonly IApiClient _apiClient;
		private readonly INotificationsService _notificationsService;
		private IOrder _currentOrder;

		public ILog Log { private get; set; } = NullLogger.Instance;

		/// <summary>
		/// Requires exactly sixteen leading digits followed only by non-digits. '1234567890123456'
		/// and '1234567890123456\r' match, while fifteen digits or a seventeenth digit fail.
		/// </summary>
		private readonly Regex _drpkRegex = new Regex("^[0-9]{16}[^0-9]*$", RegexOptions.Compiled);

		public NfcObserver(IApiClient apiClient, INotificationsService notificationsService)
		{
			_apiClient = apiClient;
			_notificationsService = notificationsService;
			_listener = new KeyboardListener(16);
			_listener.NewText += CodeReceived;
			_subscriptions = new CompositeDisposable
							 {
								 PluginContext.Notifications
											  .ScreenChanged
											  .OfType<IScreen>()
											  .Subscribe(ChangeOpenedOrder)
							 };
		}

		public void Dispose()
		{
			_listener.NewText -= CodeReceived;
			_listener.Dispose();
			_subscriptions.Dispose();
		}

		private void ChangeOpenedOrder(IScreen screen)
		{
			// The listener is reset on every screen change, whether or not the new screen carries
			// an order.
			_listener.Clear();
			if (screen is IScreenWithOrder screenWithOrder)
			{
				_currentOrder = screenWithOrder.Order;
				_listener.Clear();
			}
			else
			{
				_currentOrder = null;
			}
		}

		private void CodeReceived(object sender, NewStringEventArgs e)
		{
			// Codes read while no order is open are ignored.
			if (_currentOrder != null && _drpkRegex.IsMatch(e.Text))
			{
				Log.Info($"Order №{_currentOrder.Number} received code: {e.Text}");
				_notificationsService.AddMessage($"В заказ №{_currentOrder.Number} считан код:{e.Text}", MessageLevel.Notification);

				Task.Factory.StartNew(() => CheckinUserByRpk(_currentOrder, e.Text)).IgnoreExceptions(Log);
			}
		}

		private void CheckinUserByRpk(IOrder order, string rpk)
		{
			try
			{
				// Unlike the comment path, no lock or de-duplication applies here, so each read of
				// a code sends its own checkin. Any failure becomes an error notification and a
				// log entry.
				_apiClient.CheckinByRpk(order.Id, rpk);
				Log.Info($"[{order.Id}:{rpk}] Checkin completed successfully.");
				_notificationsService.AddMessage($"Чекин совершен в заказ №{order.Number}", MessageLevel.Notification);
			}
			catch (Exception e)
			{
				_notificationsService.AddMessage($"Ошибка при чекине в заказ №{order.Number}", MessageLevel.Error);
				Log.Error($"[{order.Id}:{rpk}] Error during checkin", e);
			}
		}
	}
}
