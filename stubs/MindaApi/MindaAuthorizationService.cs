// Stand-in for MINDA sign-in: signs in the user that the setting MINDA_USER names (else "farmer")
// and hands out a bearer token that the MINDA web API stand-in accepts; SignOut forgets it.
using System;
using DORVIREN.MINDASuite.Core.Services;

namespace MindaApi
{
    public class MindaAuthorizationService : IMindaAuthorizationService, ICredentialsService
    {
        private string _token;

        public string Username { get; private set; }

        public void SignIn()
        {
            Username = Environment.GetEnvironmentVariable("MINDA_USER") ?? "farmer";
            _token = Guid.NewGuid().ToString("N");
        }

        public void SignOut()
        {
            Username = null;
            _token = null;
        }

        public string GetAccessToken()
        {
            return _token;
        }
    }
}
