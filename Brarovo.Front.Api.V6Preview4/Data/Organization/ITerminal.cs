/*
 * Declares an entity whose only member beyond the Guid Id is a name.
 */
using Brarovo.Front.Api.V6Preview4.Data.Common;

namespace Brarovo.Front.Api.V6Preview4.Data.Organization
{
  /// <summary>
  /// Терминал группы
  /// </summary>
  public interface ITerminal : IEntity
  {
    string Name { get; }
  }
}
