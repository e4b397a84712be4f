/*
 * Data contract for one pasture cover sent to the web service, with a constructor that copies the
 * farm id, paddock id, cover and date from a domain PastureCover.
 */
using System;
using System.Runtime.Serialization;
using DORVIREN.MINDAPasture.Core.Domain.Model;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace DORVIREN.MINDAPasture.Core.WebService.DTO
{
    [DataContract]
    public class PastureCoverEventDTO
    {
        [DataMember(Name = "farmIdField")]
        public int FarmId { get; set; }

        [DataMember(Name = "paddockIdField")]
        public int PaddockId { get; set; }

        [DataMember(Name = "coverField")]
        public decimal? Cover { get; set; }

        /// <summary>
        /// When serialized with Json.NET, this converter writes the date as an ISO 8601 string.
        /// </summary>
        [DataMember(Name = "dateField")]
        [JsonConverter(typeof(IsoDateTimeConverter))]
        public DateTime Date { get; set; }

        /// <summary>
        /// A parameterless constructor lets serializers create an empty instance before filling in
        /// its members.
        /// </summary>
        public PastureCoverEventDTO()
        {
        }

        public PastureCoverEventDTO(PastureCover pastureCover)
        {
            FarmId = pastureCover.FarmId;
            PaddockId = pastureCover.PaddockId;
            Cover = pastureCover.Cover;
            Date = pastureCover.Date;
        }
    }
}
