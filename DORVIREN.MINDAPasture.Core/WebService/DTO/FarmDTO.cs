/*
 * Data contract for one farm as received from the web service; each property maps to a payload key
 * ending in "Field", and both grazing targets are whole numbers that may be null.
 */
using System.Runtime.Serialization;

namespace DORVIREN.MINDAPasture.Core.WebService.DTO
{
    [DataContract]
    public class FarmDTO
    {
        [DataMember(Name = "idField")]
        public int ID { get; set; }

        [DataMember(Name = "nameField")]
        public string Name { get; set; }

        [DataMember(Name = "ownerNameField")]
        public string OwnerName { get; set; }

        [DataMember(Name = "preGrazingTargetField")]
        public int? PreGrazingTarget { get; set; }

        [DataMember(Name = "postGrazingTargetField")]
        public int? PostGrazingTarget { get; set; }
    }
}
