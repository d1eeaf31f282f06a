namespace Brarovo.Front.Api.V6Preview4.RemotingHelpers {
	using System;

	using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

	/// <summary>
	/// Удалённая функция.
	/// </summary>
	/// <typeparam name="TResult">Результат.</typeparam>
	[PublicAPI]
	public sealed class RemotableFunc<TResult> : DisconnectableMarshalByRefObject {
		/// <summary>
		/// Parameterless form. The delegate's result is returned to the remote caller.
		/// </summary>
		private readonly Func<TResult> func;
		

		/// <summary>
		/// Удалённая функция.
		/// </summary>
		[PublicAPI]
		public RemotableFunc([NotNull] Func<TResult> func) {
			// A null func is rejected here, so Invoke cannot fail on a missing delegate.
			if (func == null) {
				throw new ArgumentNullException(nameof(func));
			}
			this.func = func;
		}

		/// <summary>
		/// Вызвать.
		/// </summary>
		/// <returns>Результат.</returns>
		[PublicAPI]
		public TResult Invoke() {
			return this.func();
		}
	}

	/// <summary>
	/// Удалённая функция.
	/// </summary>
	/// <typeparam name="T">Тип аргумента.</typeparam>
	/// <typeparam name="TResult">Результат.</typeparam>
	[PublicAPI]
	public sealed class RemotableFunc<T, TResult> : DisconnectableMarshalByRefObject {
		private readonly Func<T, TResult> func;
		

		/// <summary>
		/// Удалённая функция.
		/// </summary>
		[PublicAPI]
		public RemotableFunc([NotNull] Func<T, TResult> func) {
			if (func == null) {
				throw new ArgumentNullException(nameof(func));
			}
			this.func = func;
		}

		/// <summary>
		/// Вызвать.
		/// </summary>
		/// <returns>Результат.</returns>
		[PublicAPI]
		public TResult Invoke(T arg) {
			// The result goes back across the remoting boundary, so TResult must be serializable
			// or itself a MarshalByRefObject.
			return this.func(arg);
		}
	}
}
