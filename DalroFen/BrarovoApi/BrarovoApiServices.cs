/*
 * Bundles the plugin's operation service with the credentials its write calls need, so adapters
 * get both through one constructor argument.
 */
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Security;

namespace DalroFen.BrarovoApi
{
    /// <summary>
    /// ЯРМ Api
    /// </summary>
    public class BrarovoApiServices
    {
        public BrarovoApiServices(IOperationService operationService, ICredentials credentials)
        {
            OperationService = operationService;
            Credentials = credentials;
        }

        public IOperationService OperationService { get; }
        public ICredentials Credentials { get; }
    }
}
