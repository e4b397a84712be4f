/*
 * Adds pasture settings on top of MindaApplicationSettings; each property reads and writes its own
 * named key through Get and Set.
 */
using DORVIREN.MINDASuite.Core.Domain;

namespace DORVIREN.MINDAPasture.Core.Services
{
    public class PastureApplicationSettings : MindaApplicationSettings
    {
        public enum SortOrder
        {
            Name,
            Time,
            LatestCover,
            Area,
            AvailableDryMatter
        }

        public enum SortDirection
        {
            Ascending,
            Descending,
            /// <summary>
            /// Asc and Desc share the values of Ascending and Descending, so a value given under
            /// either name compares equal to the other.
            /// </summary>
            Asc = Ascending,
            Desc = Descending
        }

        public PastureApplicationSettings(string path) : base(path)
        {
        }

        /// <summary>
        /// Null means no farm is selected, and the refresh service then downloads farms only.
        /// </summary>
        public int? SelectedFarmID { get { return Get<int?>("SelectedFarmID"); } set { Set("SelectedFarmID", value); } }
        public string UserID { get { return Get<string>("UserID"); } set { Set("UserID", value); } }
        public string SelectedHerdBPNumber { get { return Get<string>("SelectedHerdBPNumber"); } set { Set("SelectedHerdBPNumber", value); } }
        public SortOrder SummarySortOrder { get { return Get<SortOrder>("SummarySortOrder"); } set { Set("SummarySortOrder", value); } }
        public SortDirection SummarySortDirection { get { return Get<SortDirection>("SummarySortDirection"); } set { Set("SummarySortDirection", value); } }
    }
}
