using System;
using SQLite;

namespace DORVIREN.MINDAPasture.Core.Domain.Model
{
    public enum PastureCoverStatus
    {
        /// <summary>
        /// Uploaded is the zero value, so a cover whose Status is never set counts as Uploaded.
        /// </summary>
        Uploaded,
        Uploading,
        Pending
    }

    /// <summary>
    /// A pasture cover recorded for a paddock on a day: one row per paddock and date, no primary key.
    /// </summary>
    public class PastureCover
    {
        public int FarmId { get; set; }
        public string FarmName { get; set; }
        public string FarmOwnerName { get; set; }
        /// <summary>
        /// Together with Date, this allows one row per paddock and exact DateTime value.
        /// </summary>
        [Indexed(Name = "PastureCoverPaddockDate", Order = 1, Unique = true)]
        public int PaddockId { get; set; }
        public string PaddockName { get; set; }
        public decimal? Cover { get; set; }
        [Indexed(Name = "PastureCoverPaddockDate", Order = 2, Unique = true)]
        public DateTime Date { get; set; }
        public PastureCoverStatus Status { get; set; }
    }
}
