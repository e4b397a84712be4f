using System;

namespace DORVIREN.MINDAPasture.Core.Domain.Model
{
    /// <summary>
    /// A paddock with its cover on the farm walk's day and its previous cover.
    /// </summary>
    public class FarmWalkPaddock
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int FarmId { get; set; }
        public decimal? Area { get; set; }
        public int? WalkOrder { get; set; }
        public bool InRotation { get; set; }
        public decimal? CurrentPastureCover { get; set; }
        /// <summary>
        /// Defaults to Uploaded, the enum's zero value, when nothing sets it.
        /// </summary>
        public PastureCoverStatus CurrentPastureCoverStatus { get; set; }
        public decimal? PreviousPastureCover { get; set; }
        /// <summary>
        /// DateTime.MinValue when never set, since the property cannot be null.
        /// </summary>
        public DateTime PreviousPastureCoverDate { get; set; }
    }
}
