namespace Brarovo.Front.Api.V6Preview4.RemotingHelpers {
	using System;

	using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

	/// <summary>
	/// Remotable <see cref="Action" />.
	/// </summary>
	public sealed class RemotableAction<T1, T2, T3, T4, T5> : DisconnectableMarshalByRefObject {
		/// <summary>
		/// Wraps a delegate so a remote caller runs it in this domain. The Dispose inherited from
		/// the base class disconnects the wrapper.
		/// </summary>
		private readonly Action<T1, T2, T3, T4, T5> action;
		

		/// <summary>
		/// Remotable <see cref="Action" />.
		/// </summary>
		public RemotableAction([NotNull] Action<T1, T2, T3, T4, T5> action) {
			// Null is rejected at construction, so Invoke never calls a null delegate.
			if (action == null) {
				throw new ArgumentNullException(nameof(action));
			}
			
			this.action = action;
		}

		/// <summary>
		/// Invoke.
		/// </summary>
		public void Invoke(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5) {
			// Any exception from the delegate goes back to whoever made the call.
			this.action(arg1, arg2, arg3, arg4, arg5);
		}
	}


	/// <summary>
	/// Remotable <see cref="Action" />.
	/// </summary>
	public sealed class RemotableAction<T1, T2, T3, T4> : DisconnectableMarshalByRefObject {
		/// <summary>
		/// Four-argument form. The arguments are passed through unchanged and in order.
		/// </summary>
		private readonly Action<T1, T2, T3, T4> action;
		

		/// <summary>
		/// Remotable <see cref="Action" />.
		/// </summary>
		public RemotableAction([NotNull] Action<T1, T2, T3, T4> action) {
			if (action == null) {
				throw new ArgumentNullException(nameof(action));
			}
			
			this.action = action;
		}

		/// <summary>
		/// Invoke.
		/// </summary>
		public void Invoke(T1 arg1, T2 arg2, T3 arg3, T4 arg4) {
			this.action(arg1, arg2, arg3, arg4);
		}
	}


	/// <summary>
	/// Remotable <see cref="Action" />.
	/// </summary>
	public sealed class RemotableAction<T1, T2, T3> : DisconnectableMarshalByRefObject {
		/// <summary>
		/// Three-argument form of the same wrapper.
		/// </summary>
		private readonly Action<T1, T2, T3> action;
		

		/// <summary>
		/// Remotable <see cref="Action" />.
		/// </summary>
		public RemotableAction([NotNull] Action<T1, T2, T3> action) {
			if (action == null) {
				throw new ArgumentNullException(nameof(action));
			}
			
			this.action = action;
		}

		/// <summary>
		/// Invoke.
		/// </summary>
		public void Invoke(T1 arg1, T2 arg2, T3 arg3) {
			this.action(arg1, arg2, arg3);
		}
	}


	/// <summary>
	/// Remotable <see cref="Action" />.
	/// </summary>
	public sealed class RemotableAction<T1, T2> : DisconnectableMarshalByRefObject {
		/// <summary>
		/// Two-argument form, used for the cafe-session and order-bill subscriptions.
		/// </summary>
		private readonly Action<T1, T2> action;
		

		/// <summary>
		/// Remotable <see cref="Action" />.
		/// </summary>
		public RemotableAction([NotNull] Action<T1, T2> action) {
			if (action == null) {
				throw new ArgumentNullException(nameof(action));
			}
			
			this.action = action;
		}

		/// <summary>
		/// Invoke.
		/// </summary>
		public void Invoke(T1 arg1, T2 arg2) {
			this.action(arg1, arg2);
		}
	}


	/// <summary>
	/// Remotable <see cref="Action" />.
	/// </summary>
	public sealed class RemotableAction<T> : DisconnectableMarshalByRefObject {
		/// <summary>
		/// Single-argument form, used for order storning.
		/// </summary>
		private readonly Action<T> action;
		

		/// <summary>
		/// Remotable <see cref="Action" />.
		/// </summary>
		public RemotableAction([NotNull] Action<T> action) {
			if (action == null) {
				throw new ArgumentNullException(nameof(action));
			}
			
			this.action = action;
		}

		/// <summary>
		/// Invoke.
		/// </summary>
		public void Invoke(T arg) {
			this.action(arg);
		}
	}
}
