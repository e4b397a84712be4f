using System.Collections.Generic;
using DORVIREN.MINDAPasture.Core.WebService.DTO;

namespace DORVIREN.MINDAPasture.Core.WebService
{
    /// <summary>
    /// The shown implementation returns empty lists, never null, when the user has no farms or
    /// paddocks.
    /// </summary>
    public interface IMindaPastureAPIService
    {
        List<FarmDTO> GetUserFarms();
        List<PaddockDTO> GetPaddocks(int farmId);
        /// <summary>
        /// Puts a pasture cover event to the API
        /// </summary>
        /// <param name="pastureCover">pasture cover data</param>
        /// <returns>true if successful</returns>
        bool PutPastureCoverEvent(PastureCoverEventDTO pastureCover);
    }
}
