/*
 * Serializable table entity that carries an integer number.
 */
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Data.Common;

namespace Brarovo.Front.Api.V6Preview4.Data.Organization.Sections
{
  public interface ITable : ISerializable, IEntity
  {
    int Number { get; } 
  }
}
