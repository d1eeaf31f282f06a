/*
 * Lists two change kinds, Inserted as 0 and Updated as 1, so a default value reads as Inserted.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Common
{
  public enum EntityEventType
  {
    Inserted,
    Updated
  }
}
