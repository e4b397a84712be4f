/*
 * Data contract for one recorded pasture cover with its date and source; unlike the event DTO,
 * Cover here is not nullable.
 */
using System;
using System.Runtime.Serialization;

namespace DORVIREN.MINDAPasture.Core.WebService.DTO
{
    [DataContract]
    public class PastureCoverDTO
    {
        [DataMember(Name = "coverField")]
        public decimal Cover { get; set; }

        [DataMember(Name = "dateField")]
        public DateTime Date { get; set; }

        [DataMember(Name = "sourceField")]
        public string Source { get; set; }
    }
}
