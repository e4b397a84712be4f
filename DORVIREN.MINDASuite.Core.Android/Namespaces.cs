// Namespaces the app imports that hold nothing of their own yet.
namespace DORVIREN.MINDASuite.Android.Utilities
{
}

namespace DORVIREN.MINDAPasture.Android.Helpers
{
}

namespace DORVIREN.MINDASuite.Core.Android.Infrastructure
{
}
