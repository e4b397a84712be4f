/*
 * A farm stored in SQLite and keyed by ID, with its access flag, optional grazing targets and two
 * farm-walk prompt dates.
 */
using System;
using SQLite;

namespace DORVIREN.MINDAPasture.Core.Domain.Model
{
    public class Farm
    {
        [PrimaryKey]
        public int ID { get; set; }
        public string Name { get; set; }
        public string OwnerName { get; set; }
        public bool HasAccess { get; set; }
        public int? PreGrazingTarget { get; set; }
        public int? PostGrazingTarget { get; set; }
        public DateTime LastPromptedToContinueFarmWalk { get; set; }
        public DateTime LastContinuedFarmWalkDate { get; set; }
    }
}
