using System;
using System.IO;
using System.Linq;
using Android.Content;
using DORVIREN.MINDAPasture.Android;
using DORVIREN.MINDAPasture.Core.WebService;
using DORVIREN.MINDAPasture.Core.WebService.DTO;
using DORVIREN.MINDASuite.Core.Domain;
using MindaApi;
using Xunit;
using static DORVIREN.MINDAPasture.Tests.TestEnvironment;

namespace DORVIREN.MINDAPasture.Tests.App
{
    public class HomeTests : IDisposable
    {
        private readonly AppSession _app = new AppSession();

        public void Dispose()
        {
            _app.Dispose();
        }

        private static MindaPastureAPIService Api()
        {
            var auth = new MindaAuthorizationService();
            auth.SignIn();
            return new MindaPastureAPIService(new OAuth2Client(), auth);
        }

        /// <summary>
        /// The app writes its analytics log into the session folder.
        /// </summary>
        private string Analytics()
        {
            return File.ReadAllText(Path.Combine(_app.Folder, "analytics.log"));
        }

        [Fact]
        public void TheFarmWalkTabListsThePaddocksInWalkOrderWithTheBannerAndATapOpensThePaddock()
        {
            var screen = _app.OpenFarm();
            Assert.Contains("TabHelperText: Tap on a paddock to begin your farm walk", screen);
            // The paddocks with walk orders 1 and 2 come first, and Back Run, which has none,
            // comes last. "-" means no cover has been entered today, even though Paddock 1 has an
            // older one.
            Assert.Contains("  0. Paddock 1 | -\n  1. Paddock 2 | -\n  2. Back Run | -\n", screen);

            Assert.Contains("Title: Paddock 2", _app.Do("item PaddocksListView 1"));
        }

        [Fact]
        public void EnteringCoversSavesEachMoveAndANonNumberAsNoCover()
        {
            _app.OpenFarm();
            var screen = _app.Do("item PaddocksListView 0");
            // The prior cover comes from the 2400 dated Today minus three days in Farms. The first
            // paddock in the walk has no Previous button.
            Assert.Contains("PriorCoverText: 2400 kg DM/ha (3 days ago)", screen);
            Assert.DoesNotContain("PreviousButton", screen);

            // Next saves 2450 for Paddock 1 and moves on. On the middle paddock, both buttons name
            // the neighbour they lead to.
            screen = _app.Do("type PastureCover 2450", "click NextButton");
            Assert.Contains("Title: Paddock 2", screen);
            Assert.Contains("PreviousButton: Previous / (Paddock 1)", screen);
            Assert.Contains("NextButton: Next / (Back Run)", screen);

            // Previous saves the 2600 typed on Paddock 2 and shows Paddock 1's saved 2450 again.
            // Done with "lots" then stores Paddock 1 as no cover, which shows as "-".
            screen = _app.Do("type PastureCover 2600", "click PreviousButton");
            Assert.Contains("PastureCover: 2450", screen);
            screen = _app.Do("type PastureCover lots", "click DoneButton");
            Assert.Contains("0. Paddock 1 | -", screen);
            Assert.Contains("1. Paddock 2 | 2600", screen);

            // Back Run is last in the walk, so Next reads Finish, and it returns to home.
            screen = _app.Do("item PaddocksListView 2");
            Assert.Contains("HelperText: Out of rotation", screen);
            Assert.Contains("NextButton: Finish", screen);
            Assert.Contains("== Pasture ==", _app.Do("click NextButton"));
        }

        [Fact]
        public void BackOnHomeThePendingCoversAreUploadedAndNotified()
        {
            _app.OpenFarm();
            var screen = _app.Do("item PaddocksListView 0", "type PastureCover 2450", "click DoneButton");

            Assert.Contains("0. Paddock 1 | 2450 | Uploaded", screen);
            Assert.Contains("notification: MINDA Pasture: 1 pasture cover uploaded", _app.Output.ToString());
            Assert.Contains(Api().GetPaddocks(1)[0].PastureCovers, x => x.Cover == 2450 && x.Date == Today);

            // Home opened again in the same process: the closed one no longer hears the services
            _app.Do("back");
            // The activity is started through Run, on the device's own thread.
            _app.Device.Run(() => _app.Device.StartActivity(new Intent(_app.Device.Application, typeof(HomeActivity))));
            _app.Do("item PaddocksListView 1", "type PastureCover 2500", "click DoneButton");
            // Splitting on the marker gives one more piece than there are notifications. Exactly
            // two means the first home screen, left with back, did not notify again for the second
            // upload.
            Assert.Equal(2, _app.Output.ToString().Split("notification:").Length - 1);
        }

        [Fact]
        public void SyncOfflineOffersRetryAndAFailedManualSyncShowsTheMindaWebError()
        {
            _app.OpenFarm();
            // "offline" makes the sync fail with the no-connection dialog.
            Assert.Contains("can't connect to the internet to download this farm", _app.Do("offline", "click HomeSyncButton"));

            // Going online and choosing retry closes the dialog, and the sync button returns to
            // its plain label.
            var screen = _app.Do("online", "dialog positive");
            Assert.DoesNotContain("-- dialog", screen);
            Assert.Contains("HomeSyncButton: Sync\n", screen);

            // With no server listening while the device is online, the failure shows the MINDA web
            // error, not the offline message.
            Serve(null);
            Assert.Contains("MINDA on the web has encountered an error", _app.Do("click HomeSyncButton"));
        }

        [Fact]
        public void ACoverRecordedOnTheServerAppearsAfterARefresh()
        {
            _app.OpenFarm();
            // The cover is recorded on the server only, so the app shows it after the next sync,
            // already marked Uploaded.
            Api().PutPastureCoverEvent(new PastureCoverEventDTO { FarmId = 1, PaddockId = 12, Cover = 2800, Date = Today });

            Assert.Contains("1. Paddock 2 | 2800 | Uploaded", _app.Do("click HomeSyncButton"));
        }

        [Fact]
        public void TheSummarySortsByEachHeadingAndKeepsTheChoice()
        {
            _app.OpenFarm();
            var screen = _app.Do("check SummaryRadioButton");
            Assert.Contains("SummaryRadioButton: (x) Summary / (3 days ago)", screen);
            // These are the pre- and post-grazing targets of Riverside in Farms.
            Assert.Contains("PrePostGrazingSummary: 3000/1500", screen);
            Assert.Contains("0. Back Run | 10 | - | - | - | - | No previous pasture cover\n  1. Paddock 1 | 2 | 2400 | 1800 | - | -", screen);

            // The first tap on a heading sorts descending: by name, Paddock 2 comes first, and by
            // area, Back Run's 10 ha comes first.
            screen = _app.Do("click SortPaddockHeading");
            Assert.Contains("ImageSortPaddockDesc", screen);
            Assert.Contains("0. Paddock 2 |", screen);
            screen = _app.Do("click SortHaHeading");
            Assert.Contains("ImageSortHaDesc", screen);
            Assert.Contains("0. Back Run |", screen);
            // A second tap on the same heading flips to ascending.
            screen = _app.Do("click SortTimeHeading", "click SortTimeHeading");
            Assert.Contains("ImageSortTimeAsc", screen);
            Assert.Contains("0. Back Run |", screen);

            // The sort choice survives a restart because the settings live in the session folder.
            _app.Start();
            Assert.Contains("ImageSortTimeAsc", _app.Do("check SummaryRadioButton"));
        }

        [Fact]
        public void TheFarmsMenuSwitchesFarmsAndShowsAFarmWithoutAccessButWithUnsentCoversDisabled()
        {
            _app.OpenFarm();
            var screen = _app.Do("click HomeExpandMenuButton");
            Assert.Contains("0. Riverside | J Smith [selected]", screen);
            // Hilltop has no paddocks, so choosing it gives the Farm Unavailable dialog instead of
            // opening it.
            Assert.Contains("-- dialog: Farm Unavailable --\nThis farm has no paddocks.", _app.Do("item FarmMenuListView 1"));
            _app.Do("dialog positive", "click HomeExpandMenuButton");
            Assert.Contains("can't connect to the internet to download this farm", _app.Do("offline", "item FarmMenuListView 2"));

            // "dialog negative" dismisses the offline dialog. Once online, Valley loads with its
            // one paddock.
            screen = _app.Do("dialog negative", "online", "item FarmMenuListView 2");
            Assert.Contains("HomeHeaderLabel: Valley", screen);
            Assert.Contains("0. Flat | -", screen);

            _app.Do("click HomeExpandMenuButton", "item FarmMenuListView 0", "item PaddocksListView 0");
            // From now on the server lists only Valley, so the sync takes Riverside's access away
            // while its cover saved just before is still unsent.
            Serve("[{'idField':3,'nameField':'Valley','paddocksField':[{'idField':31,'nameField':'Flat','inRotationField':true}]}]");
            _app.Do("type PastureCover 2450", "click DoneButton", "click HomeSyncButton");
            Assert.Contains("Riverside | J Smith | 1 unsent [disabled]", _app.Do("click HomeExpandMenuButton"));
        }

        [Fact]
        public void YesterdaysFarmWalkIsOfferedOnOpeningTheFarmAndContinuingIt()
        {
            // Farms holds only one date, Paddock 1's cover. Shifting it to yesterday makes that
            // cover yesterday's walk.
            Serve(AppSession.Farms.Replace(Today.AddDays(-3).ToString("s"), Today.AddDays(-1).ToString("s")));
            _app.OpenFarm();
            // The offer appears on opening the farm, so a restart with the farm already chosen
            // shows it.
            var screen = _app.Start();
            Assert.Contains("-- dialog: Continuing Yesterday's Farm Walk? --", screen);

            // Accepting moves yesterday's 2400 to today, and the cover is then uploaded as a
            // today's cover.
            screen = _app.Do("dialog positive");
            Assert.Contains("0. Paddock 1 | 2400 | Uploaded", screen);
            Assert.Contains(Api().GetPaddocks(1)[0].PastureCovers, x => x.Date == Today);
            // Once continued, a restart no longer offers it.
            Assert.DoesNotContain("-- dialog", _app.Start());
        }

        [Fact]
        public void ARestartOnTheSameDayReopensTheCoverScreen()
        {
            // Opening Paddock 2 and restarting on the same day lands on its cover screen instead
            // of home.
            _app.OpenFarm();
            _app.Do("item PaddocksListView 1");

            var screen = _app.Start();
            Assert.Contains("== Pasture Cover ==", screen);
            Assert.Contains("Title: Paddock 2", screen);
        }

        [Fact]
        public void TheSummaryTabAPaddockTapAndAContinuedWalkReachAnalytics()
        {
            Serve(AppSession.Farms.Replace(Today.AddDays(-3).ToString("s"), Today.AddDays(-1).ToString("s")));
            _app.OpenFarm();
            _app.Start();
            _app.Do("dialog positive", "check SummaryRadioButton", "item SummaryListView 0");

            // The event name is taken as the fifth space-separated field of each log line.
            var events = Analytics().Split('\n').Select(x => x.Split(' ').Skip(4).FirstOrDefault()).ToList();
            Assert.Equal(new[] { "multiday_farm_walk", "view_tab", "resume_farm_walk" }, events.Take(3));
        }
    }
}
