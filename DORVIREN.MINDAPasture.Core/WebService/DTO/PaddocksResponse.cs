/*
 * Response wrapper carrying the list of paddocks for a farm along with a location string.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DORVIREN.MINDAPasture.Core.WebService.DTO
{
    [DataContract]
    public class PaddocksResponse 
    {
        [DataMember(Name = "paddocksField")]
        public List<PaddockDTO> Paddocks { get; set; }

        [DataMember(Name = "location")]
        public string Location { get; set; }
    }
}
