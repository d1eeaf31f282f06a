using System;

namespace DalroFen
{
	/// <summary>
	/// Таймер, который останавливается при Dispose.
	/// </summary>
	public interface ITimer : IDisposable
	{
	}
}
