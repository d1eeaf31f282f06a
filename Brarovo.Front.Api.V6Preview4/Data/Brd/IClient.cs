/*
 * Declares an interface that only inherits IClientStub and adds no members of its own.
 */
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;

namespace Brarovo.Front.Api.V6Preview4.Data.Brd
{
  public interface IClient : IClientStub
  {
  }
}
