/*
 * A paddock stored in SQLite and keyed by ID, tied to its farm by FarmId, with optional area and
 * walk order.
 */
using SQLite;

namespace DORVIREN.MINDAPasture.Core.Domain.Model
{
    public class Paddock
    {
        [PrimaryKey]
        public int ID { get; set; }
        public string Name { get; set; }
        public int FarmId { get; set; }
        public decimal? Area { get; set; }
        public int? WalkOrder { get; set; }
        public bool InRotation { get; set; }
    }
}
