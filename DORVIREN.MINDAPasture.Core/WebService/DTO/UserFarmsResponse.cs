/*
 * Response wrapper carrying the user's farms along with a location string.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DORVIREN.MINDAPasture.Core.WebService.DTO
{
    [DataContract]
    public class UserFarmsResponse 
    {
        [DataMember(Name = "farmsField")]
        public List<FarmDTO> Farms { get; set; }

        [DataMember(Name = "location")]
        public string Location { get; set; }
    }
}
