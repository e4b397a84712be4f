/*
 * Fetches a user's farms and a farm's paddocks from the pasture web API, and sends pasture cover
 * events to it through an OAuth2 client. Each call first gets an access token from the
 * authorization service and then builds a URL under the API base address. GET bodies arrive as
 * JSON strings. A blank body or a known 204 message yields an empty list; any other body is
 * deserialized into a wrapper whose list is returned. The PUT reports its outcome as a bool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using DORVIREN.MINDAPasture.Core.Domain;
using DORVIREN.MINDAPasture.Core.WebService.DTO;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDASuite.Core.Services;
using DORVIREN.MINDASuite.Core.Utilities;
using Newtonsoft.Json;

namespace DORVIREN.MINDAPasture.Core.WebService
{
    public class MindaPastureAPIService : IMindaPastureAPIService
    {
        private IMindaAuthorizationService _mindaAuthorizationService;
        private OAuth2Client _oAuth2Client;
        /// <summary>
        /// Log tag made of the suite tag, the pasture tag and this class name, joined with spaces.
        /// </summary>
        private readonly string TAG = string.Format("{0} {1} {2}", AppConstants.TAG, PastureAppConstants.TAG, "MINDAPastureAPIService");

        public MindaPastureAPIService(OAuth2Client oAuthClient, IMindaAuthorizationService mindaAuthorizationService)
        {
            _oAuth2Client = oAuthClient;
            _mindaAuthorizationService = mindaAuthorizationService;
        }

        public string GetUserFarmsJSON()
        {
            LogHelper.Verbose(TAG,"Getting Farms");
            var accessToken = _mindaAuthorizationService.GetAccessToken();
            // The version argument "0" produces the path segment v0. The raw body is returned as a
            // string so GetUserFarms can check for the no-content text before parsing.
            var url = string.Format("{0}/services/pasture/v{1}/userfarms/", AppConstants.MINDA_API_URL, "0");

            return _oAuth2Client.GetRequest(url, accessToken);
        }

        public List<FarmDTO> GetUserFarms()
        {
            var farmsJSON = GetUserFarmsJSON();
            LogHelper.Verbose(TAG,farmsJSON);
            // A blank body or this exact 204 text is not JSON, so an empty list is returned
            // instead of parsing it.
            if (string.IsNullOrWhiteSpace(farmsJSON) || farmsJSON == "204 NoContent - User does not have access to any farms")
            {
                return new List<FarmDTO>();
            }
            var response = JsonConvert.DeserializeObject<UserFarmsResponse>(farmsJSON);
            LogHelper.Verbose(TAG, "Got {0} Farms", response.Farms!=null? response.Farms.Count : 0);

            if (response.Farms == null)
            {
                return new List<FarmDTO>();
            }

            // Sorts by Name with the default string comparer, so farms named Beta and Alpha come
            // back as Alpha, Beta.
            return response.Farms.OrderBy(x => x.Name).ToList();
        }

        public List<PaddockDTO> GetPaddocks(int farmId)
        {
            LogHelper.Verbose(TAG,"Getting paddocks");
            var accessToken = _mindaAuthorizationService.GetAccessToken();
            var url = string.Format("{0}/services/pasture/v{1}/paddocks/{2}", AppConstants.MINDA_API_URL, "0", farmId);
            var paddocksJSON = _oAuth2Client.GetRequest(url, accessToken);
            LogHelper.Verbose(TAG,paddocksJSON);

            // Uses the same empty-result rule as GetUserFarms with the paddock 204 text. Paddocks
            // keep the order the API sent them in.
            if (string.IsNullOrWhiteSpace(paddocksJSON) || paddocksJSON == "204 NoContent - User does not have access to any paddocks")
            {
                return new List<PaddockDTO>();
            }

            var response = JsonConvert.DeserializeObject<PaddocksResponse>(paddocksJSON);
            if (response.Paddocks == null)
            {
                return new List<PaddockDTO>();
            }
            return response.Paddocks.ToList();
        }

        public bool PutPastureCoverEvent(PastureCoverEventDTO pastureCover)
        {
            // The token is fetched outside the try, so an exception thrown while getting it
            // reaches the caller rather than becoming false.
            var accessToken = _mindaAuthorizationService.GetAccessToken();
            try
            {
                var result = JsonConvert.SerializeObject(pastureCover);
                LogHelper.Verbose("PutPastureCoverEvent",result);
                var url = string.Format("{0}/Services/pasture/v{1}/event/pasturecover/", AppConstants.MINDA_API_URL, "0");
                var res =_oAuth2Client.PutRequest(url, result, accessToken);

                // Only 204 No Content counts as success; any other status, including 200 OK, gives
                // false.
                if (res != HttpStatusCode.NoContent)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
               // Serialization and request exceptions are logged and turned into false.
               LogHelper.Error("PutPastureCoverEvent",ex.Message + "\r\n" + ex.StackTrace);
               return false;
            }
        }
    }
}
