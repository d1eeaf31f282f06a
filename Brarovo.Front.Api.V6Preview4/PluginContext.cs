/*
 * Holds one process-wide plugin context. Initialize builds it from a service provider, a shutdown
 * callback and a log and publishes it atomically. The static properties read it and throw
 * InvalidOperationException while it is absent. Uninitialize clears it so Initialize can run
 * again.
 */
namespace Brarovo.Front.Api.V6Preview4 {
	using System;
	using System.Threading;

	using Attributes.JetBrains;


	/// <summary>
	/// Контекст Front.Api.
	/// </summary>
	public sealed class PluginContext {
		[NotNull]
		private readonly IServiceProvider services;
		[NotNull]
		private readonly Action shutdownSignal;
		[NotNull]
		private readonly ILog log;
		/// <summary>
		/// Each service is resolved from the provider on the first read of its property and then
		/// reused for this context's lifetime.
		/// </summary>
		private readonly Lazy<IOperationService> operations;
		private readonly Lazy<INotificationService> notifications;
		private readonly Lazy<IPluginIntegrationService> integration;
		private readonly Lazy<ILicensingService> licensing;


		/// <summary>
		/// Shared by all static accessors; it is null before Initialize and after Uninitialize.
		/// </summary>
		[CanBeNull]
		private static PluginContext instance;


		private PluginContext([NotNull] IServiceProvider services, [NotNull] Action shutdownSignal, [NotNull] ILog log) {
			if (services == null) {
				throw new ArgumentNullException(nameof(services));
			}
			if (shutdownSignal == null) {
				throw new ArgumentNullException(nameof(shutdownSignal));
			}
			if (log == null) {
				throw new ArgumentNullException(nameof(log));
			}

			this.services = services;
			this.shutdownSignal = shutdownSignal;
			this.log = log;
			this.operations = this.CreateLazyFor<IOperationService>();
			this.notifications = this.CreateLazyFor<INotificationService>();
			this.integration = this.CreateLazyFor<IPluginIntegrationService>();
			this.licensing = this.CreateLazyFor<ILicensingService>();
		}

		/// <summary>
		/// Инициализировать контекст.
		/// </summary>
		public static void Initialize([NotNull] IServiceProvider services, [NotNull] Action shutdownSignal, [NotNull] ILog log) {

			// The context and its argument checks are built before the atomic swap, so null
			// arguments throw ArgumentNullException even when a context already exists.
			PluginContext instance = new PluginContext(services, shutdownSignal, log);
			// CompareExchange installs the new context only if none is set, so of two concurrent
			// callers just one succeeds and the other gets InvalidOperationException.
			if (Interlocked.CompareExchange(ref PluginContext.instance, instance, null) != null) {
				throw new InvalidOperationException("Plugin context has already been initialized.");
			}
		}

		/// <summary>
		/// Деинициализировать контекст.
		/// </summary>
		[PublicAPI]
		public static void Uninitialize() {
			// Nothing is disposed; every accessor throws until Initialize runs again.
			PluginContext.instance = null;
		}

		/// <summary>
		/// Plugin log instance.
		/// </summary>
		[PublicAPI, NotNull]
		public static ILog Log {
			get {
				return Instance.log;
			}
		}

		/// <summary>
		/// Service provider.
		/// </summary>
		[PublicAPI, NotNull]
		public static IServiceProvider Services {
			get {
				return Instance.services;
			}
		}
        
		/// <summary>
		/// Операционный интерфейс клиента сервера (API)
		/// </summary>
		[PublicAPI, NotNull]
		public static IOperationService Operations {
			get {
				return Instance.operations.Value;
			}
		}

		/// <summary>
		/// Сервис подписки на уведомления
		/// </summary>
		[PublicAPI, NotNull]
		public static INotificationService Notifications {
			get {
				return Instance.notifications.Value;
			}
		}

		/// <summary>
		/// Сервис интеграции с плагинами (только начиная с версии сервера 6.0.0.1752)
		/// </summary>
		[PublicAPI, NotNull]
		public static IPluginIntegrationService Integration {
			get {
				return Instance.integration.Value;
			}
		}

		/// <summary>
		/// Сервис работы с режимами Front (только начиная с версии сервера 6.4.0.622)
		/// </summary>
		[PublicAPI, NotNull]
		public static ILicensingService Licensing {
			get {
				return Instance.licensing.Value;
			}
		}

		/// <summary>
		/// Send signal to Front to shutdown.
		/// </summary>
		/// <param name="reason">
		/// Logging shutdown reason.
		/// </param>
		[PublicAPI]
		public static void Shutdown(string reason = null) {
			// For example, reason "low memory" logs "Plugin requested for shutdown (low memory)",
			// while a null reason logs the bare message.
			Log.Info("Plugin requested for shutdown" + (reason != null ? String.Format(" ({0})", reason) : string.Empty));
			Instance.shutdownSignal();
		}


		[NotNull, Pure]
		private Lazy<TService> CreateLazyFor<TService>() where TService : class {
			// LazyThreadSafetyMode.None does no locking and caches an exception thrown by
			// GetService or by the cast, so that failure repeats on every later read.
			return new Lazy<TService>(() => (TService)this.services.GetService(typeof(TService)), LazyThreadSafetyMode.None);
		}
		
		[NotNull]
		private static PluginContext Instance {
			get {
				// Copying the field once means the null check and the returned value refer to the
				// same context, even if Uninitialize runs in between.
				PluginContext instance = PluginContext.instance;
				if (instance == null) {
					throw new InvalidOperationException("Plugin context isn't initialized.");
				}

				return instance;
			}
		}
	}
}
