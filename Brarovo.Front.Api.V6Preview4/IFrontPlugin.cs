/*
 * Declares a plugin interface whose only contract is IDisposable's Dispose method.
 */
using System;

namespace Brarovo.Front.Api.V6Preview4
{
  public interface IFrontPlugin : IDisposable
  {
  }
}
