/*
 * Data contract for one paddock in a farm download, with its area, walk order, rotation flag and
 * the covers last recorded for it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DORVIREN.MINDAPasture.Core.WebService.DTO
{
    [DataContract]
    public class PaddockDTO 
    {
        [DataMember(Name = "nameField")]
        public string Name { get; set; }

        [DataMember(Name = "idField")]
        public int ID { get; set; }

        [DataMember(Name = "areaField")]
        public decimal? Area { get; set; }

        [DataMember(Name = "farmIdField")]
        public int FarmID { get; set; }

        [DataMember(Name = "walkOrderField")]
        public int? WalkOrder { get; set; }

        /// <summary>
        /// The payload key is "lastRecordedCoversField" although the property is named
        /// PastureCovers.
        /// </summary>
        [DataMember(Name = "lastRecordedCoversField")]
        public List<PastureCoverDTO> PastureCovers { get; set; }

        [DataMember(Name = "inRotationField")]
        public bool InRotation { get; set; }
    }
}
