/*
 * An internal, disposable contract that accepts items of type T and exposes a long Index.
 */
using System;

namespace DalroFen.Services
{
	interface IRequestProcessor<T> : IDisposable
	{
		void AddToProcessing(T item);
		long Index { get; }
	}
}
