/*
 * Boots a point-of-sale plugin. The constructor reads settings and builds the API client chain,
 * repositories and services, then wires host notifications to observers and request processors
 * according to settings flags; those notifications are order, menu, stop-list, bill-cheque and
 * payment-screen events. Every long-lived object and every notification subscription goes onto one
 * stack, so Dispose can tear them down in reverse creation order. Order commands pulled from the
 * server go to a list of processors that grows with the enabled features, including the multi cash
 * register ones. That list must be complete before OrderRequestProcessor receives it. While the
 * plugin is loaded, unhandled and unobserved exceptions are logged and reported to the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DalroFen.Observers;
using DalroFen.Repositories;
using DalroFen.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using DalroFen.ApiClients.Solvonor;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Converters;
using DalroFen.Helpers;
using DalroFen.BrarovoApi;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Attributes;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Exceptions;
using Brarovo.Front.Api.V6Preview4.Extensions;
using BillCheque = Brarovo.Front.Api.V6Preview4.Data.Cheques.BillCheque;
using IOrder = Brarovo.Front.Api.V6Preview4.Data.Orders.IOrder;
using IProduct = Brarovo.Front.Api.V6Preview4.Data.Assortment.IProduct;
using ILog = DalroFen.Services.ILog;

namespace DalroFen
{
	[PluginLicenseModuleId(21008918)]
	public sealed class DalroFenPlugin : IFrontPlugin
	{
		private readonly ILog _log;
		private readonly IApiClient _apiClient;
		/// <summary>
		/// Holds every disposable the constructor creates; as a stack it releases them last-in
		/// first-out, so RequestLoader (pushed last) is disposed first and PosApiClient (pushed
		/// first) is disposed last. The capacity of 16 is only a starting size and the stack grows
		/// past it.
		/// </summary>
		private readonly Stack<IDisposable> _subscriptions = new Stack<IDisposable>(16);

		public DalroFenPlugin()
		{
			var operations = PluginContext.Operations; // Проверка API-лицензии

			_log = new LogV6(PluginContext.Log);
			// Runs before any Settings property is read further down, including the
			// RunOnlyOnMainPointOfSale check just below.
			Settings.Init(_log);

			JsonHelper.Log = _log;
			IFrontIntegration frontIntegration = new FrontIntegration(_log);
			FrontEntitiesConverter.Operations = PluginContext.Operations;

			// On a terminal that is not the main point of sale the constructor returns here:
			// _apiClient stays null, nothing is pushed and the exception handlers are never
			// attached, so Dispose only detaches handlers that were never added and drains an
			// empty stack.
			if (Settings.RunOnlyOnMainPointOfSale && !frontIntegration.HasMainPointOfSale)
			{
				_log.Warn("This terminal is not set up as the main point of sale. The plugin functionality will be disabled.");
				return;
			}

			var timeCorrector = new TimeCorrector { Log = _log };
			var velreniaCred = frontIntegration.GetCred();
			// The same key holder instance is passed to both PosApiClient and ApiClient, so the
			// two clients share it.
			var velreniaSessionKeyHolder = new VelreniaSessionKeyHolder(new SessionKeyLoader(velreniaCred), velreniaCred.BaseUri)
			{
				Log = _log
			};
			var posApiClient = new PosApiClient(velreniaSessionKeyHolder, Settings.LongPoolingTimeoutMs, frontIntegration.TerminalsGroupId, Settings.CompressMenu);
			// Pushed first, so it is disposed after everything created later that was given it.
			_subscriptions.Push(posApiClient);
			_apiClient = new ApiClient(posApiClient, timeCorrector, velreniaSessionKeyHolder)
			{
				Log = _log
			};
			var notificationsService = new NotificationsService();
			var authService = new AuthService();
			var nomenclatureRepository = new NomenclatureRepository(operations);
			var ordersRepository = new OrdersRepository(authService, operations, _log);
			// This one SyncSemaphore instance goes to OrderService here and also to
			// DivideOrderService when multi-FR mode is set up.
			var syncSemaphore = new SyncSemaphore(ordersRepository) { Log = _log };

			var brarovoApiServices = new BrarovoApiServices(PluginContext.Operations, authService.GetCredentials());
			var solvonorPayments = frontIntegration.GetSolvonorPayments();
			var payService = new SolvonorPaymentService(posApiClient, solvonorPayments, new OperationServiceAdapter(brarovoApiServices), _log);
			
			var orderService = new OrderService(ordersRepository, payService, syncSemaphore) { Log = _log };

			_log.Info("GroupId: " + frontIntegration.TerminalsGroupId + ",   TerminalId: " + frontIntegration.TerminalId);

			UiDispatcherHelper.Log = _log;
			UiDispatcherHelper.Culture = frontIntegration.GetHostTerminalCultureInfo();
			RendaRa.UI.ParentWindowSettings.UseParent = Settings.UseNativeLibraries;

			var uiService = new UiService(ordersRepository) { Log = _log };
			_subscriptions.Push(uiService);

			var currentOrderObserver = new CurrentOrderObserver();
			_subscriptions.Push(currentOrderObserver);

			// Сервис синхронизации заказов
			var ordersSynchronizer = new OrdersSynchronizer(_apiClient, orderService, TimerWrapper.Factory)
			{
				Log = _log,
			};
			// Every OrderChanged event, whatever its event type, queues the changed order for
			// synchronization. The subscription is pushed before the synchronizer, so Dispose
			// disposes the synchronizer first and this subscription afterwards.
			_subscriptions.Push(
				PluginContext.Notifications.OrderChanged.Subscribe(e =>
				{
					ordersSynchronizer.AddOrderToSyncQueue(e.Entity);
				}));
			_subscriptions.Push(ordersSynchronizer);

			#region Checkin By NFC

			if (Settings.CheckinByNfcReader)
			{
				_subscriptions.Push(new NfcObserver(_apiClient, notificationsService) { Log = _log });
			}

			#endregion

			#region Checkin By Comment

			if (Settings.CheckinByComment)
			{
				_subscriptions.Push(new DishCommentCheckinObserver(_apiClient, orderService, notificationsService) { Log = _log });
			}

			#endregion

			#region Menu

			if (Settings.MenuSync)
			{
				var fullMenuFactory = new FullMenuFactory(nomenclatureRepository, frontIntegration);
				var menuObserver = new MenuObserver(fullMenuFactory) { Log = _log };

				// Changes to a product group, product or category each schedule a full menu
				// update, while remaining-amount changes schedule only a stop-list update; the two
				// senders below are built on the same menuObserver.
				_subscriptions.Push(
					PluginContext.Notifications.ProductGroupChanged.Subscribe(group =>
					{
						menuObserver.ScheduleUpdateMenu();
					}));
				_subscriptions.Push(
					PluginContext.Notifications.ProductChanged.Subscribe(product =>
					{
						menuObserver.ScheduleUpdateMenu();
					}));
				_subscriptions.Push(
					PluginContext.Notifications.ProductCategoryChanged.Subscribe(category =>
					{
						menuObserver.ScheduleUpdateMenu();
					}));
				_subscriptions.Push(
					PluginContext.Notifications.ProductsRemainingAmountsChanged.Subscribe(_ =>
					{
						menuObserver.ScheduleUpdateStopList();
					}));

				_subscriptions.Push(new StopListSender(menuObserver, _apiClient, TimerWrapper.Factory) { Log = _log });
				_subscriptions.Push(new MenuSender(menuObserver, _apiClient, TimerWrapper.Factory) { Log = _log });
			}

			#endregion

			_subscriptions.Push(new WaiterSender(operations, PluginContext.Notifications, _apiClient, TimerWrapper.Factory) { Log = _log });

			var orderFinder = new OrderFinder(timeCorrector, currentOrderObserver, frontIntegration, ordersRepository) { Log = _log };
			var warnOrders = new WarnOrders(notificationsService);

			//Обработчик запросов на печать пречеков
			var prechequeRequestProcessor = new PrechequeRequestProcessor(_apiClient, timeCorrector, orderService, warnOrders, TimerWrapper.Factory) { Log = _log };


			var checkinRequestProcessor = new CheckinRequestProcessor(_apiClient, notificationsService, orderFinder, ordersSynchronizer, TimerWrapper.Factory) { Log = _log };
			// These two processors are always present. Pay, guest-contacts, create-order and
			// divide processors are appended below only when their settings allow, so the list
			// keeps the order in which this code adds them.
			var orderProcessors = new List<IOrderCommandProcessor>
			{
				new CreateSubOrderProcessor(_apiClient, timeCorrector, orderService, warnOrders) { Log = _log },
				new DeleteOrderProcessor(_apiClient, timeCorrector, orderService) { Log = _log },
			};

			_log.Info($"OrderPay is {Settings.OrderPay}");
			_log.Info($"Preorder is {Settings.Preorder}");

			_log.Info($"solvonorPayments is null {solvonorPayments == null}");


			// Payment needs both the OrderPay flag and a non-null payment set from the front. If
			// either is missing, no PayOrderProcessor is added and bill-cheque printing is not
			// observed.
			if (Settings.OrderPay && solvonorPayments != null)
			{
				orderProcessors.Add(new PayOrderProcessor(_apiClient, payService, orderService, timeCorrector, warnOrders) { Log = _log });

				var billChequePrintingObserver = new BillChequePrintingObserver(ordersRepository, solvonorPayments) { Log = _log };
				_subscriptions.Push(
					PluginContext.Notifications.SubscribeOnBillChequePrinting(
						orderId => billChequePrintingObserver.OnBillChequePrinting(orderId)));
			}

			if (Settings.NeedToSendElectronicCheque)
			{
				_log.Info("NeedToSendElectronicCheque enabled");
				orderProcessors.Add(new SetGuestContactsForOrderProcessor(_apiClient, orderService, warnOrders) { Log = _log });
				var navigatingToPaymentScreenObserver = new NavigatingToPaymentScreenObserver(orderService, _apiClient) { Log = _log };
				_subscriptions.Push(PluginContext.Notifications.NavigatingToPaymentScreen.Subscribe(navigatingToPaymentScreenObserver.OnNavigatingToPaymentScreen));
			}
			else
			{
				_log.Info("NeedToSendElectronicCheque disabled");
			}


			// Like payment, preorders need the Preorder flag and a non-null payment set; otherwise
			// no CreateOrderProcessor is added.
			if (Settings.Preorder && solvonorPayments != null)
			{
				orderProcessors.Add(new CreateOrderProcessor(_apiClient, timeCorrector, orderService, uiService, notificationsService) { Log = _log });
			}
			else
			{
				_log.Info("Preorder disabled");
			}

			// Must run before OrderRequestProcessor is built on the next line, because it may
			// append DivideOrderProcessor to orderProcessors.
			ConfigureMultiFr(frontIntegration, ordersRepository, orderService, syncSemaphore, orderProcessors, timeCorrector, warnOrders);

			var orderRequestProcessor = new OrderRequestProcessor(orderProcessors, TimerWrapper.Factory) { Log = _log };
			var requestLoader = new RequestLoader(_apiClient, checkinRequestProcessor, prechequeRequestProcessor, orderRequestProcessor) { Log = _log };

			// These are pushed last, so Dispose stops requestLoader first and only then the order,
			// checkin and precheque processors it passes requests to.
			_subscriptions.Push(prechequeRequestProcessor);
			_subscriptions.Push(checkinRequestProcessor);
			_subscriptions.Push(orderRequestProcessor);
			_subscriptions.Push(requestLoader);

			_log.Info("Plugin version: " + FrontIntegration.AppVersion);
			// Attached only after every earlier step has succeeded, so an exception thrown earlier
			// in the constructor does not go through these handlers.
			AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
			TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;
		}

		private void ConfigureMultiFr(IFrontIntegration frontIntegration, IOrdersRepository ordersRepository, OrderService orderService, SyncSemaphore syncSemaphore, List<IOrderCommandProcessor> processors, TimeCorrector timeCorrector, WarnOrders warnOrders)
		{
			// MultiFr is a nullable flag. True or false forces the mode, while null (an empty
			// config value) lets the front's multi cash register configuration decide.
			switch (Settings.MultiFr)
			{
				case true:
					_log.Info("MultiFr mode enabled in configuration");
					SetupMultiFrSettings();
					return;
				case false:
					_log.Info("MultiFr mode disabled in configuration");
					return;
				default:
					if (PluginContext.Operations.IsMultiCashRegisterConfiguration())
					{
						_log.Info("Automatic detect MultiFr mode enabled");
						SetupMultiFrSettings();
					}
					else
					{
						_log.Info("Automatic detect MultiFr mode disabled");
					}

					break;
			}

			void SetupMultiFrSettings()
			{
				// This unsupported front setting is only logged, and setup continues anyway.
				if (frontIntegration.AskCashierForMultiCashRegisterPayment)
				{
					_log.Error("Not supported POS settings detected! AskCashierForMultiCashRegisterPayment");
				}
				var multiFrOrderItemsBinding = new MultiFrOrderItemsBinding(ordersRepository);
				// orderService gets the same binding instance that the unfiltered OrderChanged
				// subscription below keeps filled.
				orderService.MultiFrOrderItemsBinding = multiFrOrderItemsBinding;

				var divideOrderService = new DivideOrderService(ordersRepository, syncSemaphore) { Log = _log };
				var multiFrObserver = new MultiFrObserver(_apiClient, divideOrderService, multiFrOrderItemsBinding, TimerWrapper.Factory)
				{
					Log = _log
				};
				_subscriptions.Push(multiFrObserver);

				// Перехватываем событие регистрации заказа
				_subscriptions.Push(PluginContext.Notifications.OrderChanged
					.Where(o => o.EventType == EntityEventType.Inserted)
					.Subscribe(
						p =>
						{
							multiFrObserver.AddNewOrderToProcessing(p.Entity.Id);
						}));

				// Перехватываем событие разделения заказа на чеки для фискализации в мульти-фр конфигурации
				_subscriptions.Push(PluginContext.Notifications.OrderSplittedByCashRegisters.Subscribe(multiFrObserver.SaveDividedInfo));

				// Unlike the inserted-only subscription above, this one reacts to every
				// OrderChanged event and re-registers the order's current item ids. For example,
				// after an item is added to an order holding A and B, the order is registered with
				// A, B and the new item.
				_subscriptions.Push(
					PluginContext.Notifications.OrderChanged.Subscribe(s =>
					{
						multiFrOrderItemsBinding.RegisterOrder(s.Entity.Id, s.Entity.Items.Select(i => i.Id));
					}));
				processors.Add(new DivideOrderProcessor(_apiClient, timeCorrector, divideOrderService, warnOrders) { Log = _log });
				// Runs last, after the observer's subscriptions are pushed and
				// DivideOrderProcessor is added.
				multiFrObserver.Init();
			}
		}


		public void Dispose()
		{
			// The handlers are detached before the stack is drained. Dispose also works after an
			// early constructor return, because removing a handler that was never added does
			// nothing.
			AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
			TaskScheduler.UnobservedTaskException -= TaskSchedulerOnUnobservedTaskException;
			while (_subscriptions.Any())
			{
				var subscription = _subscriptions.Pop();
				try
				{
					subscription.Dispose();
				}
				catch
				{
					// All exceptions thrown by rx unsubscribe delegate are considered irrecoverable
				}
			}
		}

		private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			// ExceptionObject need not be an Exception; in that case the cast yields null, and
			// SendErrorReport then fills Message and StackInfo with null through its
			// null-conditional reads.
			SendErrorReport(e.ExceptionObject as Exception, "unhandledException");
		}

		private void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
		{
			// SetObserved keeps the runtime from escalating the failure. Handle then calls the
			// lambda once per inner exception, and since it returns true each time nothing is
			// rethrown, so an aggregate of three failures produces three reports.
			e.SetObserved();
			e.Exception.Handle(exception =>
			{
				SendErrorReport(exception, "unobservedTaskException");
				return true;
			});
		}

		private void SendErrorReport(Exception exception, string eventScope)
		{
			_log.Error(eventScope, exception);
			var posEvent = new PosEvent
			{
				AppVersion = FrontIntegration.AppVersion,
				CashVersion = FrontIntegration.CashVersion,
				EventType = "plugin",
				EventScope = eventScope,
				Message = exception?.Message,
				StackInfo = exception?.StackTrace,
				TimeStamp = DateTimeOffset.Now,
			};

			// The null-conditional guards the case where the constructor returned before assigning
			// _apiClient.
			_apiClient?.SendErrorReportSafe(posEvent);
		}
	}
}
