/*
 * A BackgroundWorker that, every minute or on ForceNext, takes each cover IQueryService returns as
 * unsent or uploading and sends them one after another. Each cover is stored as Uploading before
 * its API call, then stored again as Uploaded or Pending depending on the result. Events report
 * the start, success or failure of each cover, and the number uploaded once the round ends.
 */
using System;
using DORVIREN.MINDAPasture.Core.Domain.Model;
using DORVIREN.MINDAPasture.Core.WebService;
using DORVIREN.MINDAPasture.Core.WebService.DTO;

namespace DORVIREN.MINDAPasture.Core.Services
{
    /// <summary>
    /// Sends every cover not yet uploaded to the MINDA web API.
    /// </summary>
    public class UploadPastureCoverEventsService : BackgroundWorker
    {
        private readonly IMindaPastureAPIService _api;
        private readonly IQueryService _queryService;

        public event Action<PastureCover> UploadStart;
        public event Action<PastureCover> UploadSuccess;
        public event Action<PastureCover, string> UploadFail;
        public event Action<int> UploadsCompleted;

        public UploadPastureCoverEventsService(IMindaPastureAPIService api, IQueryService queryService)
            : base(TimeSpan.FromMinutes(1))
        {
            _api = api;
            _queryService = queryService;
        }

        protected override void RunRound()
        {
            int uploaded = 0;
            // Covers still marked Uploading are included, so a cover left in that state is picked
            // up in a later round.
            foreach (var cover in _queryService.GetAllUnsentOrUploadingPastureCoverEvents())
            {
                if (UploadStart != null)
                    UploadStart(cover);
                cover.Status = PastureCoverStatus.Uploading;
                _queryService.UpdatePastureCover(cover);

                // If this call throws, the cover stays Uploading, the rest of the round is
                // abandoned, UploadsCompleted is not raised, and the base class logs the error.
                bool sent = _api.PutPastureCoverEvent(new PastureCoverEventDTO(cover));
                // A cover the API refuses goes back to Pending.
                cover.Status = sent ? PastureCoverStatus.Uploaded : PastureCoverStatus.Pending;
                _queryService.UpdatePastureCover(cover);
                if (sent)
                {
                    uploaded++;
                    if (UploadSuccess != null)
                        UploadSuccess(cover);
                }
                else if (UploadFail != null)
                {
                    UploadFail(cover, "The MINDA web API did not take the pasture cover for paddock " + cover.PaddockName);
                }
            }
            // Counts only covers the API accepted: 3 covers with 2 accepted report 2.
            if (UploadsCompleted != null)
                UploadsCompleted(uploaded);
        }
    }
}
