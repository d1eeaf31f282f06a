/*
 * Declares paired string setters and getters for rollback data and custom data.
 */
namespace Brarovo.Front.Api.V6Preview4
{
  public interface IPaymentDataContext
  {
    void SetRollbackData(string data);

    string GetRollbackData();

    void SetCustomData(string data);

    string GetCustomData();
  }
}
