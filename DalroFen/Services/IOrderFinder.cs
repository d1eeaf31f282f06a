/*
 * Looks up an order for a check-in request and returns a FindResult.
 */
using DalroFen.ApiClients.Solvonor.Dto;

namespace DalroFen.Services
{
    public interface IOrderFinder
    {
        FindResult FindOrderByRequest(CheckinRequest request);
    }
}
