/*
 * Adapts plain delegates to INotificationService subscriptions. Each extension method checks its
 * arguments and wraps the callback in a RemotableAction or RemotableFunc with the same type
 * arguments, so the service can call it across a remoting boundary. It then passes that wrapper to
 * the service's own subscribe method and returns a DisposableSubscription that pairs the service's
 * subscription with the wrapper. Disposing that result ends the service subscription first and
 * then disconnects the wrapper. Every method follows this pattern and differs only in the callback
 * signature and the service method it calls.
 */
namespace Brarovo.Front.Api.V6Preview4.Extensions {
    using System;
	using System.Collections.Generic;

	using Attributes.JetBrains;
	using Data.Cheques;
	using Data.Orders;
	using Data.Organization;
	using RemotingHelpers;
	using UI;

	/// <summary>
	/// Методы расширения для <see cref="INotificationService" />.
	/// </summary>
	[PublicAPI]
	public static class NotificationServiceExtensions {
		/// <summary>
		/// Ties the lifetime of a remoted callback wrapper to the service subscription that uses
		/// it, so one Dispose call releases both.
		/// </summary>
		internal sealed class DisposableSubscription : IDisposable {
			/// <summary>
			/// Owned by this object and disposed after the subscription; its interlocked flag makes
			/// it disconnect from remoting once, and later Dispose calls on it do nothing.
			/// </summary>
			private readonly DisconnectableMarshalByRefObject callbackWrapper;
			/// <summary>
			/// Subscription handed back by the notification service; what its disposal does is
			/// decided by that service.
			/// </summary>
			private readonly IDisposable subscription;

			/// <summary>
			/// Both arguments are required, so Dispose can call them without checks.
			/// </summary>
			public DisposableSubscription([NotNull] IDisposable subscription, [NotNull] DisconnectableMarshalByRefObject callbackWrapper) {
				if (subscription == null) {
					throw new ArgumentNullException(nameof(subscription));
				}
				if (callbackWrapper == null) {
					throw new ArgumentNullException(nameof(callbackWrapper));
				}

				this.subscription = subscription;
				this.callbackWrapper = callbackWrapper;
			}

			/// <summary>
			/// The service subscription is ended before the wrapper is disconnected, so the service
			/// stops using the wrapper before its remoting link goes away. If subscription.Dispose
			/// throws, callbackWrapper.Dispose is not reached and the wrapper stays connected.
			/// </summary>
			public void Dispose() {
				subscription.Dispose();
				callbackWrapper.Dispose();
			}
		}

		/// <summary>
		/// Подписаться на уведомления о начале кафе-смены.
		/// </summary>
		/// <param name="notificationService">Целевая реализация.</param>
		/// <param name="callback">Функция обратного вызова.</param>
		/// <returns>Подписка.</returns>
		[PublicAPI, NotNull]
		public static IDisposable SubscribeOnCafeSessionOpening([NotNull] this INotificationService notificationService, [NotNull] Action<IReceiptPrinter, IProgressBar> callback) {
			// Both checks run before any wrapper is created, so a null argument leaves nothing
			// behind to release.
			if (notificationService == null) {
				throw new ArgumentNullException(nameof(notificationService));
			}
			if (callback == null) {
				throw new ArgumentNullException(nameof(callback));
			}
			
			// The wrapper makes the delegate callable through remoting, and its lease never
			// expires because InitializeLifetimeService returns null, so it lives until disposed.
			RemotableAction<IReceiptPrinter, IProgressBar> callbackWrapper = new RemotableAction<IReceiptPrinter, IProgressBar>(callback);
			// The service receives the wrapper, not the caller's delegate; the returned object
			// must be disposed to stop notifications and release the wrapper.
			return new DisposableSubscription(notificationService.SubscribeOnCafeSessionOpening(callbackWrapper), callbackWrapper);
		}

		/// <summary>
		/// Подписаться на уведомления о закрытии кафе-смены.
		/// </summary>
		/// <param name="notificationService">Целевая реализация.</param>
		/// <param name="callback">Функция обратного вызова.</param>
		/// <returns>Подписка.</returns>
		[PublicAPI, NotNull]
		public static IDisposable SubscribeOnCafeSessionClosing([NotNull] this INotificationService notificationService, [NotNull] Action<IReceiptPrinter, IProgressBar> callback) {
			if (notificationService == null) {
				throw new ArgumentNullException(nameof(notificationService));
			}
			if (callback == null) {
				throw new ArgumentNullException(nameof(callback));
			}
			
			// Each call builds its own wrapper, so subscribing the same delegate twice gives two
			// wrappers and two separate disposables.
			RemotableAction<IReceiptPrinter, IProgressBar> callbackWrapper = new RemotableAction<IReceiptPrinter, IProgressBar>(callback);
			return new DisposableSubscription(notificationService.SubscribeOnCafeSessionClosing(callbackWrapper), callbackWrapper);
		}

		/// <summary>
		/// Подписаться на уведомления о переходе к странице оплаты.
		/// </summary>
		/// <param name="notificationService">Целевая реализация.</param>
		/// <param name="callback">Функция обратного вызова.</param>
		/// <returns>Подписка.</returns>
		[PublicAPI, NotNull]
		public static IDisposable SubscribeOnNavigatingToPaymentScreen([NotNull] this INotificationService notificationService, [NotNull] Action<IOrder, IPointOfSale, IOperationService, IProgressBar> callback) {
			if (notificationService == null) {
				throw new ArgumentNullException(nameof(notificationService));
			}
			if (callback == null) {
				throw new ArgumentNullException(nameof(callback));
			}
			
			// The wrapper's type arguments mirror the callback's in the same order; here that is
			// the four-argument RemotableAction.
			RemotableAction<IOrder, IPointOfSale, IOperationService, IProgressBar> callbackWrapper = new RemotableAction<IOrder, IPointOfSale, IOperationService, IProgressBar>(callback);
			return new DisposableSubscription(notificationService.SubscribeOnNavigatingToPaymentScreen(callbackWrapper), callbackWrapper);
		}

		/// <summary>
		/// Подписаться на уведомления перед печатью сервисного чека.
		/// </summary>
		/// <param name="notificationService">Целевая реализация.</param>
		/// <param name="callback">Функция обратного вызова.</param>
		/// <returns>Подписка.</returns>
		[PublicAPI, NotNull]
		public static IDisposable SubscribeOnBeforeServiceCheque([NotNull] this INotificationService notificationService, [NotNull] Action<IOrder, IReadOnlyCollection<IOrderCookingItem>, IProgressBar> callback) {
			if (notificationService == null) {
				throw new ArgumentNullException(nameof(notificationService));
			}
			if (callback == null) {
				throw new ArgumentNullException(nameof(callback));
			}
			
			// The cooking-item collection goes to the callback exactly as the service supplies it;
			// Invoke neither copies nor filters it.
			RemotableAction<IOrder, IReadOnlyCollection<IOrderCookingItem>, IProgressBar> callbackWrapper = new RemotableAction<IOrder, IReadOnlyCollection<IOrderCookingItem>, IProgressBar>(callback);
			return new DisposableSubscription(notificationService.SubscribeOnBeforeServiceCheque(callbackWrapper), callbackWrapper);
		}

		/// <summary>
		/// Подписаться на уведомления после печати сервисного чека.
		/// </summary>
		/// <param name="notificationService">Целевая реализация.</param>
		/// <param name="callback">Функция обратного вызова.</param>
		/// <returns>Подписка.</returns>
		[PublicAPI, NotNull]
		public static IDisposable SubscribeOnServiceChequePrinted([NotNull] this INotificationService notificationService, [NotNull] Action<IOrder, IOperationService, IProgressBar> callback) {
			if (notificationService == null) {
				throw new ArgumentNullException(nameof(notificationService));
			}
			if (callback == null) {
				throw new ArgumentNullException(nameof(callback));
			}
			
			RemotableAction<IOrder, IOperationService, IProgressBar> callbackWrapper = new RemotableAction<IOrder, IOperationService, IProgressBar>(callback);
			return new DisposableSubscription(notificationService.SubscribeOnServiceChequePrinted(callbackWrapper), callbackWrapper);
		}

		/// <summary>
		/// Подписаться на уведомления перед открытием формы формы печати счёта по заказу.
		/// </summary>
		/// <param name="notificationService">Целевая реализация.</param>
		/// <param name="callback">Функция обратного вызова.</param>
		/// <returns>Подписка.</returns>
		[PublicAPI, NotNull]
		public static IDisposable SubscribeOnBeforeOrderBill([NotNull] this INotificationService notificationService, [NotNull] Action<IOrder, IProgressBar> callback) {
			if (notificationService == null) {
				throw new ArgumentNullException(nameof(notificationService));
			}
			if (callback == null) {
				throw new ArgumentNullException(nameof(callback));
			}
			
			// Same wrapper shape as in SubscribeOnBeforeDeleteOrder; the two differ only in which
			// service method receives it.
			RemotableAction<IOrder, IProgressBar> callbackWrapper = new RemotableAction<IOrder, IProgressBar>(callback);
			return new DisposableSubscription(notificationService.SubscribeOnBeforeOrderBill(callbackWrapper), callbackWrapper);
		}

		/// <summary>
		/// Подписаться на уведомления при необходимости прогрузить закрытый счёт.
		/// </summary>
		/// <param name="notificationService">Целевая реализация.</param>
		/// <param name="callback">Функция обратного вызова.</param>
		/// <returns>Подписка.</returns>
		[PublicAPI, NotNull]
		public static IDisposable SubscribeOnBillChequePrinting([NotNull] this INotificationService notificationService, [NotNull] Func<Guid, BillCheque> callback) {
			if (notificationService == null) {
				throw new ArgumentNullException(nameof(notificationService));
			}
			if (callback == null) {
				throw new ArgumentNullException(nameof(callback));
			}
			
			// Unlike the Action-based methods, this callback produces a value:
			// RemotableFunc.Invoke returns the BillCheque the callback builds for the given Guid
			// back to the caller inside the service.
			RemotableFunc<Guid, BillCheque> callbackWrapper = new RemotableFunc<Guid, BillCheque>(callback);
			return new DisposableSubscription(notificationService.SubscribeOnBillChequePrinting(callbackWrapper), callbackWrapper);
		}

        /// <summary>
        /// Подписаться на уведомления при необходимости заменить чек, отображаемый в кассовом месте.
        /// </summary>
        /// <param name="notificationService">Целевая реализация.</param>
        /// <param name="callback">Функция обратного вызова.</param>
        /// <returns>Подписка.</returns>
        [PublicAPI, NotNull]
        public static IDisposable SubscribeOnCashChequePrinting([NotNull] this INotificationService notificationService, [NotNull] Func<Guid, CashCheque> callback) {
            if (notificationService == null) {
                throw new ArgumentNullException(nameof(notificationService));
            }
            if (callback == null) {
                throw new ArgumentNullException(nameof(callback));
            }

            // As with bill cheques, the callback's CashCheque result goes back to the service for
            // the given Guid, and an exception thrown by the callback propagates out of Invoke to
            // that caller.
            RemotableFunc<Guid, CashCheque> callbackWrapper = new RemotableFunc<Guid, CashCheque>(callback);
            return new DisposableSubscription(notificationService.SubscribeOnCashChequePrinting(callbackWrapper), callbackWrapper);
        }
        
		/// <summary>
		/// Подписаться на уведомления при сторнировании заказа.
		/// </summary>
		/// <param name="notificationService">Целевая реализация.</param>
		/// <param name="callback">Функция обратного вызова.</param>
		/// <returns>Подписка.</returns>
		[PublicAPI, NotNull]
		public static IDisposable SubscribeOnOrderStorning([NotNull] this INotificationService notificationService, [NotNull] Action<IOrder> callback) {
			if (notificationService == null) {
				throw new ArgumentNullException(nameof(notificationService));
			}
			if (callback == null) {
				throw new ArgumentNullException(nameof(callback));
			}
			
			// Only the order is passed; unlike most subscriptions here, this callback gets no
			// progress bar.
			RemotableAction<IOrder> callbackWrapper = new RemotableAction<IOrder>(callback);
			return new DisposableSubscription(notificationService.SubscribeOnOrderStorning(callbackWrapper), callbackWrapper);
		}

		/// <summary>
		/// Подписаться на уведомления при разделении счёта заказа между кассовыми местами.
		/// </summary>
		/// <param name="notificationService">Целевая реализация.</param>
		/// <param name="callback">Функция обратного вызова.</param>
		/// <returns>Подписка.</returns>
		[PublicAPI, NotNull]
		public static IDisposable SubscribeOnOrderSplitByCashRegisters([NotNull] this INotificationService notificationService, [NotNull] Action<Guid, Guid[]> callback) {
			if (notificationService == null) {
				throw new ArgumentNullException(nameof(notificationService));
			}
			if (callback == null) {
				throw new ArgumentNullException(nameof(callback));
			}
			
			// The Guid array reaches the callback as the wrapper receives it; this code does not
			// check it for null or emptiness.
			RemotableAction<Guid, Guid[]> callbackWrapper = new RemotableAction<Guid, Guid[]>(callback);
			return new DisposableSubscription(notificationService.SubscribeOnOrderSplitByCashRegisters(callbackWrapper), callbackWrapper);
		}

		/// <summary>
		/// Подписаться на уведомления перед удалением ответственности.
		/// </summary>
		/// <param name="notificationService">Целевая реализация.</param>
		/// <param name="callback">Функция обратного вызова.</param>
		/// <returns>Подписка.</returns>
		[PublicAPI, NotNull]
		public static IDisposable SubscribeOnBeforeDeletePrintedItem([NotNull] this INotificationService notificationService, [NotNull] Action<IOrder, IReadOnlyCollection<IOrderRootItem>, IReadOnlyCollection<IOrderModifierItem>, IDeletionMethod, IProgressBar> callback) {
			if (notificationService == null) {
				throw new ArgumentNullException(nameof(notificationService));
			}
			if (callback == null) {
				throw new ArgumentNullException(nameof(callback));
			}
			
			// Five type arguments is the largest arity RemotableAction provides, so this callback
			// already uses the widest wrapper.
			RemotableAction<IOrder, IReadOnlyCollection<IOrderRootItem>, IReadOnlyCollection<IOrderModifierItem>, IDeletionMethod, IProgressBar> callbackWrapper = new RemotableAction<IOrder, IReadOnlyCollection<IOrderRootItem>, IReadOnlyCollection<IOrderModifierItem>, IDeletionMethod, IProgressBar>(callback);
			return new DisposableSubscription(notificationService.SubscribeOnBeforeDeletePrintedItem(callbackWrapper), callbackWrapper);
		}

		/// <summary>
		/// Подписаться на уведомления перед удалением заказа.
		/// </summary>
		/// <param name="notificationService">Целевая реализация.</param>
		/// <param name="callback">Функция обратного вызова.</param>
		/// <returns>Подписка.</returns>
		[PublicAPI, NotNull]
		public static IDisposable SubscribeOnBeforeDeleteOrder([NotNull] this INotificationService notificationService, [NotNull] Action<IOrder, IProgressBar> callback) {
			if (notificationService == null) {
				throw new ArgumentNullException(nameof(notificationService));
			}
			if (callback == null) {
				throw new ArgumentNullException(nameof(callback));
			}
			
			RemotableAction<IOrder, IProgressBar> callbackWrapper = new RemotableAction<IOrder, IProgressBar>(callback);
			// Dropping the returned object without disposing it leaves the wrapper alive, because
			// its lease never expires.
			return new DisposableSubscription(notificationService.SubscribeOnBeforeDeleteOrder(callbackWrapper), callbackWrapper);
		}
	}
}
