using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.View;
using System;

namespace DalroFen.Observers
{
	public interface ICurrentOrderObserver : IDisposable
	{
		IOrder CurrentOrder { get; }
	}
}
