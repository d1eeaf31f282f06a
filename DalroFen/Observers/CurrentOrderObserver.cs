/*
 * Tracks which order is open on the front screen by following screen-change notifications. A
 * screen that carries an order sets CurrentOrder, and any other screen resets it to null.
 */
using System;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Screens;

namespace DalroFen.Observers
{
	using System.Reactive.Linq;

	public sealed class CurrentOrderObserver : ICurrentOrderObserver, IDisposable
	{
		private readonly IDisposable _subscriptions;

		public IOrder CurrentOrder { get; private set; }

		public CurrentOrderObserver()
		{
			// The subscription starts in the constructor, so CurrentOrder stays null until the
			// first screen change arrives. Dispose ends the subscription.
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
