/*
 * Starts one dedicated STA thread running a WPF Application, so UI can be shown from non-UI
 * threads, and can shut its dispatcher down. Initialization uses double-checked locking on a
 * volatile flag. The caller blocks until the application raises Startup or five seconds pass.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using BeOpen.Devices.KeyboardListener;
using DalroFen.Exceptions;
using Application = System.Windows.Application;

namespace DalroFen.Services
{
    internal static class UiDispatcherHelper
    {
        public static ILog Log { private get; set; } = NullLogger.Instance;
        /// <summary>
        /// Volatile so the unlocked first check sees a value set by another thread.
        /// </summary>
        public static volatile bool Initialized;
        private static readonly object Lock = new object();
        public static CultureInfo Culture { private get; set; }

        public static void InitializeUiDispatcher()
        {
            if (Initialized) return;

            lock (Lock)
            {
                if (Initialized) return;

                CreateStaThread();

                // Set only after the thread has started; if CreateStaThread throws, the flag stays
                // false and a later call starts a new thread.
                Initialized = true;
            }
        }

        public static void ShutdownUiDispatcher()
        {
            // The flag is not reset, so InitializeUiDispatcher will not start a new thread after
            // shutdown.
            if (!Initialized) return;
            if (Application.Current == null) return;
            Application.Current.Dispatcher.InvokeShutdown();
            // Blocks until the UI thread has left app.Run.
            Application.Current.Dispatcher.Thread.Join();
        }

        private static void CreateStaThread()
        {
            Log.Info("CreateStaThread started");
            using (var uiThreadStartedSignal = new ManualResetEvent(false))
            {
                var uiThread = new Thread(() =>
                {
                    // OnExplicitShutdown keeps the application alive when its windows close; only
                    // the dispatcher shutdown ends it.
                    var app = new Application
                    {
                        ShutdownMode = ShutdownMode.OnExplicitShutdown
                    };

                    StartupEventHandler onStartup = null;
                    // The handler removes itself after signalling, so the signal is set only once.
                    onStartup = delegate
                    {
                        uiThreadStartedSignal.Set();
                        app.Startup -= onStartup;
                    };
                    app.Startup += onStartup;

                    // Unhandled dispatcher exceptions are logged; Handled is not set, so WPF's
                    // default handling still follows.
                    app.DispatcherUnhandledException += delegate(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs args)
                    {
                        Brarovo.Front.Api.V6Preview4.PluginContext.Log.Error("STA Application error", args.Exception);
                    };

                    app.Run();
                });

                // Set culture for WPF thread
                if (Culture != null)
                {
                    uiThread.CurrentUICulture = Culture;
                }
                
                // The apartment state must be set before Start, which WPF needs for an STA thread.
                uiThread.SetApartmentState(ApartmentState.STA);
                uiThread.Start();
                // On timeout a UiException is thrown and the started thread is left running.
                if (!uiThreadStartedSignal.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    throw new UiException("The timeout period elapsed prior to creating of the STA Application");
                }
            }
            Log.Info("CreateStaThread completed");
        }
    }
}
