/*
 * Exposes the current front order; being IDisposable, it must be disposed after use.
 */
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.View;
using System;

namespace DalroFen.Observers
{
	public interface ICurrentOrderObserver : IDisposable
	{
		IOrder CurrentOrder { get; }
	}
}
