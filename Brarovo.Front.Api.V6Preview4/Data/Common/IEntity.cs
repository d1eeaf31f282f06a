/*
 * Declares the base contract many interfaces here extend: a read-only Guid Id.
 */
using System;

namespace Brarovo.Front.Api.V6Preview4.Data.Common
{
  public interface IEntity
  {
    Guid Id { get; }
  }
}
