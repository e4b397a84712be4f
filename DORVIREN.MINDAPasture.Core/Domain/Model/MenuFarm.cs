/*
 * A farm as the farms menu shows it, with its enabled state and unsent-cover count.
 */
namespace DORVIREN.MINDAPasture.Core.Domain.Model
{
    public class MenuFarm
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string OwnerName { get; set; }
        public bool IsEnabled { get; set; }
        public int UnsentEventsCount { get; set; }
    }
}
