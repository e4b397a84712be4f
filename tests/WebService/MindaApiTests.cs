/*
 * Tests the pasture web service client and the upload and refresh services against a canned farm
 * list that the constructor passes to Serve. xUnit builds a new instance for each test, so each
 * test signs in, gets a fresh client and a fresh _env local store, and starts from the same
 * two-farm JSON. The tests cover reading farms and paddocks, uploading local covers, removing
 * access to farms that are no longer listed, and refreshing covers without overwriting local ones
 * that are not yet uploaded.
 */
using System;
using System.Linq;
using System.Threading;
using DORVIREN.MINDAPasture.Core.Domain.Model;
using DORVIREN.MINDAPasture.Core.Services;
using DORVIREN.MINDAPasture.Core.WebService;
using DORVIREN.MINDASuite.Core.Domain;
using MindaApi;
using Xunit;
using static DORVIREN.MINDAPasture.Tests.TestEnvironment;

namespace DORVIREN.MINDAPasture.Tests.WebService
{
    public class MindaApiTests
    {
        /// <summary>
        /// Riverside (ID 2) has paddock 21 with a cover of 2400 on 2026-12-01, and Hilltop (ID 1)
        /// has no paddocks. The later tests depend on these exact numbers.
        /// </summary>
        private const string Farms = "[{'idField':2,'nameField':'Riverside','paddocksField':[{'idField':21,'nameField':'Paddock 1','inRotationField':true," +
            "'lastRecordedCoversField':[{'coverField':2400,'dateField':'2026-12-01T00:00:00'}]}]},{'idField':1,'nameField':'Hilltop','paddocksField':[]}]";
        private readonly TestEnvironment _env = new TestEnvironment();
        private readonly MindaPastureAPIService _api;

        /// <summary>
        /// Sign-in happens before the client is built, because the client takes the signed-in
        /// authorization service.
        /// </summary>
        public MindaApiTests()
        {
            var auth = new MindaAuthorizationService();
            auth.SignIn();
            _api = new MindaPastureAPIService(new OAuth2Client(), auth);
            Serve(Farms);
        }

        [Fact]
        public void TheApiGivesTheFarmsByNameAndAFarmsPaddocksWithCoversAndNothingFor204()
        {
            // The JSON lists Riverside first, so this assertion requires the farms to come back
            // sorted by name.
            Assert.Equal(new[] { "Hilltop", "Riverside" }, _api.GetUserFarms().Select(x => x.Name));
            var paddock = Assert.Single(_api.GetPaddocks(2));
            Assert.Equal(2400, Assert.Single(paddock.PastureCovers).Cover);
            Assert.Empty(_api.GetPaddocks(1));

            // Serving an empty list afterwards checks that the client returns an empty collection
            // in that case.
            Serve("[]");
            Assert.Empty(_api.GetUserFarms());
        }

        [Fact]
        public void AnUploadRoundSendsPendingCoversAndLeavesARefusedOnePending()
        {
            _env.Query.UpdatePastureCover(Cover(2, 21, 2550, Today));
            // Paddock 99 does not exist on the served farm. It is expected to fail, and the round
            // should still finish with one successful upload.
            _env.Query.UpdatePastureCover(Cover(2, 99, 1800, Today));
            var upload = new UploadPastureCoverEventsService(_api, _env.Query);
            var done = new ManualResetEventSlim();
            int uploaded = -1;
            string failed = null;
            upload.UploadFail += (cover, message) => failed = cover.PaddockName;
            upload.UploadsCompleted += count => { uploaded = count; done.Set(); };

            upload.Start();
            upload.ForceNext();
            // The round runs in the background, so the test waits up to 20 seconds for
            // UploadsCompleted before it suspends the service.
            Assert.True(done.Wait(TimeSpan.FromSeconds(20)));
            upload.Suspend();

            Assert.Equal(1, uploaded);
            Assert.Equal("Paddock 99", failed);
            Assert.Equal(PastureCoverStatus.Uploaded, _env.Query.GetPastureCover(21, Today).Status);
            Assert.Equal(PastureCoverStatus.Pending, _env.Query.GetPastureCover(99, Today).Status);
            Assert.Contains(_api.GetPaddocks(2)[0].PastureCovers, x => x.Cover == 2550 && x.Date == Today);
        }

        [Fact]
        public void DownloadingFarmsDropsTheAccessOfAFarmNoLongerListedAndKeepsPromptDates()
        {
            _env.Query.UpdateFarm(new Farm { ID = 2, Name = "Riverside", HasAccess = true, LastPromptedToContinueFarmWalk = Today });
            // Farm 3 is missing from the served list, so it should lose access. Farm 1 is only on
            // the server, so it should gain access.
            _env.Query.UpdateFarm(new Farm { ID = 3, Name = "Sold", HasAccess = true });

            new RefreshFarmsAndPaddocksService(_api, _env.Query, _env.Settings).DownloadFarmsSync();

            Assert.Equal(new[] { 1, 2 }, _env.Query.GetAccessFarms().Select(x => x.ID).OrderBy(x => x));
            Assert.False(_env.Query.GetFarm(3).HasAccess);
            Assert.Equal(Today, _env.Query.GetFarm(2).LastPromptedToContinueFarmWalk);
        }

        [Fact]
        public void RefreshingAFarmStoresTheServersCoversButNotOverAPendingLocalCover()
        {
            var date = new DateTime(2026, 12, 1);
            // This local cover has the same paddock and date as the server's 2400 cover. The first
            // refresh must keep 2000.
            _env.Query.UpdatePastureCover(Cover(2, 21, 2000, date));
            var refresh = new RefreshFarmsAndPaddocksService(_api, _env.Query, _env.Settings);

            refresh.DownloadPaddocksSync(2);
            Assert.Equal("Paddock 1", Assert.Single(_env.Query.GetAllPaddocksForFarm(2)).Name);
            Assert.Equal(2000, _env.Query.GetPastureCover(21, date).Cover);

            // After the same cover is stored as Uploaded, the next refresh may replace it with the
            // server's 2400.
            _env.Query.UpdatePastureCover(Cover(2, 21, 2000, date, PastureCoverStatus.Uploaded));
            refresh.DownloadPaddocksSync(2);
            Assert.Equal(2400, _env.Query.GetPastureCover(21, date).Cover);
        }
    }
}
