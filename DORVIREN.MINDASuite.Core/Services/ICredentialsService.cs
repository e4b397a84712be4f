/*
 * Exposes the name of the user whose credentials are held.
 */
namespace DORVIREN.MINDASuite.Core.Services
{
    public interface ICredentialsService
    {
        string Username { get; }
    }
}
