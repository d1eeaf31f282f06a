/*
 * Returns front API credentials through a single GetCredentials call.
 */
using Brarovo.Front.Api.V6Preview4.Data.Security;

namespace DalroFen.Services
{
    public interface IAuthService
    {
        ICredentials GetCredentials();
    }
}
