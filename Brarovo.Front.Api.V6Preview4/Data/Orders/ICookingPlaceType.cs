/*
 * Serializable identifier-and-name pair, referenced by kitchen workload entries.
 */
using System;
using System.Runtime.Serialization;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface ICookingPlaceType : ISerializable
  {
    Guid Id { get; }

    string Name { get; }
  }
}
