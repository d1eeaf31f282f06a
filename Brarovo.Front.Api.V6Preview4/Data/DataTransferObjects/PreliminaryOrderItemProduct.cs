/*
 * Declares a class with no fields, properties or methods of its own.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.DataTransferObjects
{
  public class PreliminaryOrderItemProduct
  {
  }
}
