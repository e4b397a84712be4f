namespace DORVIREN.MINDAPasture.Core.Domain.Model
{
    public enum PastureCoverStatus
    {
        Uploaded,
        Uploading,
        Pending
    }
}
