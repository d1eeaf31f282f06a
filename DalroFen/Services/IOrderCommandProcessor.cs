/*
 * Pairs a command name with a handler that takes an order request and returns a bool.
 */
using DalroFen.ApiClients.Solvonor.Dto;

namespace DalroFen.Services
{
    public interface IOrderCommandProcessor
    {
        string Command { get; }
        bool ProcessRequest(OrderRequest request);
    }
}
