/*
 * Signs the user in and out and supplies an access token.
 */
namespace DORVIREN.MINDASuite.Core.Services
{
    public interface IMindaAuthorizationService
    {
        void SignIn();
        void SignOut();
        string GetAccessToken();
    }
}
