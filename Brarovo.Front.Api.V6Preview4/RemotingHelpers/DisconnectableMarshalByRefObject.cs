namespace Brarovo.Front.Api.V6Preview4.RemotingHelpers {
	using System;
	using System.Runtime.Remoting;
	using System.Threading;

	/// <summary>
	/// Disconnectable MBRO.
	/// </summary>
	public abstract class DisconnectableMarshalByRefObject : MarshalByRefObject, IDisposable {
		private int disposed;

		private const int IsNotDisposed = 0;
		private const int IsDisposed = 1;


		/// <summary>
		/// Do not use.
		/// </summary>
		public override Object InitializeLifetimeService() {
			// A null lease gives the object an unlimited lifetime. It stays reachable until
			// Dispose disconnects it.
			return null;
		}
		/// <summary>
		/// Disconnect controller.
		/// </summary>
		public void Dispose() {
			// The flag goes from 0 to 1 once, so Disconnect runs only for the first of repeated or
			// concurrent Dispose calls.
			if (Interlocked.CompareExchange(ref this.disposed, IsDisposed, IsNotDisposed) == IsNotDisposed) {
				RemotingServices.Disconnect(this);
			}
		}

		/// <summary>
		/// Do not instantiate directly.
		/// </summary>
		protected DisconnectableMarshalByRefObject() {
		}
	}
}
