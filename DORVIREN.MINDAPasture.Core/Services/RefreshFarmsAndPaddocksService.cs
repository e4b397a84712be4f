/*
 * A BackgroundWorker that, every five minutes or on ForceNext, downloads the farm list and, if
 * settings name a selected farm, that farm's paddocks and covers, writing them through
 * IQueryService. RunRound raises RefreshStart, then either RefreshSuccess or RefreshFail, and it
 * catches exceptions from both download steps. The two sync methods are public and can run from
 * other threads as well; _lock stops any two downloads from mixing their database writes.
 */
using System;
using System.Linq;
using DORVIREN.MINDAPasture.Core.Domain.Model;
using DORVIREN.MINDAPasture.Core.WebService;
using DORVIREN.MINDASuite.Core.Utilities;

namespace DORVIREN.MINDAPasture.Core.Services
{
    /// <summary>
    /// Brings the user's farms and the selected farm's paddocks and recorded covers down from the MINDA web API.
    /// </summary>
    public class RefreshFarmsAndPaddocksService : BackgroundWorker
    {
        /// <summary>
        /// Separate from the base class's private lock, which guards only thread start.
        /// </summary>
        private readonly object _lock = new object();
        private readonly IMindaPastureAPIService _api;
        private readonly IQueryService _queryService;
        private readonly PastureApplicationSettings _settings;

        public event Action RefreshStart;
        public event Action RefreshSuccess;
        public event Action RefreshFail;

        public RefreshFarmsAndPaddocksService(IMindaPastureAPIService api, IQueryService queryService, PastureApplicationSettings settings)
            : base(TimeSpan.FromMinutes(5))
        {
            _api = api;
            _queryService = queryService;
            _settings = settings;
        }

        /// <summary>
        /// Stores the API's farms with access, and takes it from every other farm; a known farm keeps its local dates.
        /// </summary>
        public void DownloadFarmsSync()
        {
            lock (_lock)
            {
                // Each API call runs before any local delete or clear, so a failed download throws
                // before stored data is touched.
                var farms = _api.GetUserFarms();
                // Read before access is cleared, so every farm the API returns can keep its local
                // farm-walk dates.
                var known = _queryService.GetAllFarms().ToDictionary(x => x.ID);
                // Must come before UpdateFarms: clearing afterwards would also remove access from
                // the farms just written.
                _queryService.ClearFarmsAccess();
                _queryService.UpdateFarms(farms.Select(x =>
                {
                    Farm farm;
                    // A farm new to the device is not found, so both of its dates become
                    // DateTime.MinValue.
                    known.TryGetValue(x.ID, out farm);
                    return new Farm
                    {
                        ID = x.ID,
                        Name = x.Name,
                        OwnerName = x.OwnerName,
                        HasAccess = true,
                        PreGrazingTarget = x.PreGrazingTarget,
                        PostGrazingTarget = x.PostGrazingTarget,
                        LastPromptedToContinueFarmWalk = farm == null ? DateTime.MinValue : farm.LastPromptedToContinueFarmWalk,
                        LastContinuedFarmWalkDate = farm == null ? DateTime.MinValue : farm.LastContinuedFarmWalkDate
                    };
                }).ToList());
            }
        }

        /// <summary>
        /// Replaces the farm's paddocks, stores the API's covers (a cover pending locally stays) and drops uploaded covers older than them.
        /// </summary>
        public void DownloadPaddocksSync(int farmId)
        {
            lock (_lock)
            {
                var paddocks = _api.GetPaddocks(farmId);
                // Supplies the farm name and owner copied into each cover; both are null if the
                // farm is not stored.
                var farm = _queryService.GetFarm(farmId);
                _queryService.DeleteAllPaddocksForFarm(farmId);
                _queryService.UpdatePaddocks(paddocks.Select(x => new Paddock
                {
                    ID = x.ID,
                    Name = x.Name,
                    FarmId = farmId,
                    Area = x.Area,
                    WalkOrder = x.WalkOrder,
                    InRotation = x.InRotation
                }).ToList());

                var covers = paddocks
                    .SelectMany(x => (x.PastureCovers ?? Enumerable.Empty<WebService.DTO.PastureCoverDTO>()).Select(c => new PastureCover
                    {
                        FarmId = farmId,
                        FarmName = farm == null ? null : farm.Name,
                        FarmOwnerName = farm == null ? null : farm.OwnerName,
                        PaddockId = x.ID,
                        PaddockName = x.Name,
                        Cover = c.Cover,
                        Date = c.Date,
                        Status = PastureCoverStatus.Uploaded
                    })).ToList();
                _queryService.UpdatePastureCovers(covers);
                // Skipped when nothing was downloaded, since Min throws on an empty list.
                // Otherwise the cutoff is one second before the oldest downloaded date: an oldest
                // cover at 08:00:00 gives 07:59:59.
                if (covers.Any())
                    _queryService.DeleteUploadedPastureCovers(covers.Min(x => x.Date).AddSeconds(-1), farmId);
            }
        }

        protected override void RunRound()
        {
            if (RefreshStart != null)
                RefreshStart();
            try
            {
                DownloadFarmsSync();
                // A refresh with no selected farm downloads farms only.
                if (_settings.SelectedFarmID != null)
                    DownloadPaddocksSync(_settings.SelectedFarmID.Value);
            }
            catch (Exception ex)
            {
                // Only the message is logged. If farms were stored and the paddock download then
                // fails, the farms stay stored and RefreshFail is still raised.
                LogHelper.Error("RefreshFarmsAndPaddocksService", "Refresh failed: {0}", ex.Message);
                if (RefreshFail != null)
                    RefreshFail();
                // Skips RefreshSuccess, and nothing is rethrown, so a download failure never
                // reaches the base class's catch.
                return;
            }
            if (RefreshSuccess != null)
                RefreshSuccess();
        }
    }
}
