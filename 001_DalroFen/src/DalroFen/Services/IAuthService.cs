using Brarovo.Front.Api.Data.Security;

namespace DalroFen.Services
{
    public interface IAuthService
    {
        ICredentials GetCredentials();
    }
}
