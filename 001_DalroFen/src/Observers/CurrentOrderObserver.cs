using System;
using Brarovo.Front.Api;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Screens;

namespace DalroFen.Observers
{
	using System.Reactive.Linq;

	public sealed class CurrentOrderObserver : ICurrentOrderObserver, IDisposable
	{
		private readonly IDisposable _subscriptions;

		public IOrder CurrentOrder { get; private set; }

		public CurrentOrderObserver()
		{
			_subscriptions = PluginContext.Notifications.ScreenChanged
										  .OfType<IScreen>()
										  .Subscribe(ChangeOpenedOrder);
		}

		public void Dispose()
		{
			_subscriptions.Dispose();
		}

		private void ChangeOpenedOrder(IScreen screen)
		{
			if (screen is IScreenWithOrder screenWithOrder)
			{
				CurrentOrder = screenWithOrder.Order;
			}
			else
			{
				CurrentOrder = null;
			}
		}
	}
}
