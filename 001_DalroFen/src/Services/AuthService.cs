using Brarovo.Front.Api;
using Brarovo.Front.Api.Data.Security;

namespace DalroFen.Services
{
    public sealed class AuthService : IAuthService
    {
        private const string Pin = "<PIN>";

        public ICredentials GetCredentials()
        {
            return PluginContext.Operations.AuthenticateByPin(Pin);
        }
    }
}
