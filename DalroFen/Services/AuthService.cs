/*
 * Obtains credentials for plugin operations by authenticating with a PIN held in a constant, and
 * authenticates anew on every call.
 */
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Security;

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
