/*
 * Tests the Core view models against TestEnvironment's database and settings. Farm 1, with a
 * post-grazing target of 1500, has two paddocks in rotation and is the selected farm. The tests
 * cover summary sorting and the area-weighted average, saving covers while stepping through
 * paddocks in EnterPastureCoverViewModel, and offering and continuing yesterday's walk in
 * HomeViewModel.
 */
using System;
using System.IO;
using System.Linq;
using DORVIREN.MINDAPasture.Core.Domain.Model;
using DORVIREN.MINDAPasture.Core.Services;
using DORVIREN.MINDAPasture.Core.ViewModels;
using MindaApi;
using Xunit;
using static DORVIREN.MINDAPasture.Tests.TestEnvironment;
using SortOrder = DORVIREN.MINDAPasture.Core.Services.PastureApplicationSettings.SortOrder;
using SortDirection = DORVIREN.MINDAPasture.Core.Services.PastureApplicationSettings.SortDirection;

namespace DORVIREN.MINDAPasture.Tests.Core
{
    public class ViewModelTests
    {
        private readonly TestEnvironment _env = new TestEnvironment();

        public ViewModelTests()
        {
            _env.Query.UpdateFarm(new Farm { ID = 1, Name = "Riverside", HasAccess = true, PostGrazingTarget = 1500 });
            _env.Query.UpdatePaddocks(new[]
            {
                new Paddock { ID = 11, FarmId = 1, Name = "Paddock 1", WalkOrder = 1, InRotation = true },
                new Paddock { ID = 12, FarmId = 1, Name = "Paddock 2", WalkOrder = 2, InRotation = true }
            });
            // The selected farm is kept in settings rather than passed to the view models.
            _env.Settings.SelectedFarmID = 1;
        }

        [Theory]
        [InlineData(SortOrder.Name, SortDirection.Asc, "Paddock 1,Paddock 2,Paddock 10")]
        [InlineData(SortOrder.Time, SortDirection.Asc, "Paddock 2,Paddock 1,Paddock 10")]
        [InlineData(SortOrder.Area, SortDirection.Desc, "Paddock 2,Paddock 10,Paddock 1")]
        [InlineData(SortOrder.LatestCover, SortDirection.Desc, "Paddock 10,Paddock 2,Paddock 1")]
        [InlineData(SortOrder.AvailableDryMatter, SortDirection.Asc, "Paddock 1,Paddock 10,Paddock 2")]
        public void SummaryAveragesTheCoverByAreaAndSortsByTheChosenOrder(SortOrder order, SortDirection direction, string expected)
        {
            // The summary takes its sort order and direction from the settings.
            _env.Settings.SummarySortOrder = order;
            _env.Settings.SummarySortDirection = direction;
            // These rows are passed straight in and are not the stored paddocks. Paddock 1 has no
            // current cover.
            var paddocks = new[]
            {
                new FarmWalkPaddock { Name = "Paddock 2", Area = 10, CurrentPastureCover = 2000, InRotation = true, PreviousPastureCoverDate = Today.AddDays(-5) },
                new FarmWalkPaddock { Name = "Paddock 10", Area = 3, CurrentPastureCover = 3000, InRotation = true, PreviousPastureCoverDate = Today.AddDays(-1) },
                new FarmWalkPaddock { Name = "Paddock 1", Area = 2, InRotation = true, PreviousPastureCoverDate = Today.AddDays(-3) }
            }.ToList();

            // Worked examples of the expected orders: Time ascending goes from the oldest previous
            // cover (5, 3, then 1 day ago), Area descending goes 10, 3, 2 ha, and LatestCover
            // descending goes 3000, 2000, then none.
            var summary = new FarmWalkSummaryViewModel(paddocks, _env.Query.GetFarm(1), Today, _env.Settings);

            Assert.Equal(expected, string.Join(",", summary.Paddocks.Select(x => x.Name)));
            // The average is (2000×10 + 3000×3) / (10 + 3) = 29000 / 13 ≈ 2230.8, shown as 2231.
            // Paddock 1, with no cover, is left out; counting its 2 ha would give 1933.
            Assert.Equal("2231", summary.AveragePastureCoverDisplay);
        }

        [Fact]
        public void NextSavesThePendingCoverAndANonNumberAsNoCover()
        {
            // Paddock 2 already has an uploaded 2600 for today.
            _env.Query.UpdatePastureCover(Cover(1, 12, 2600, Today, PastureCoverStatus.Uploaded));
            var viewModel = new EnterPastureCoverViewModel(_env.Query, _env.Settings);
            viewModel.LoadPaddocks(Today);
            viewModel.SetCurrentPaddock(11);

            viewModel.PastureCover = "2450";
            // Next saves 2450 as Pending on Paddock 1 and moves to Paddock 2. Paddock 2 is last in
            // the walk, so the button reads Finish.
            viewModel.Next();
            Assert.Equal("Paddock 2", viewModel.CurrentPaddock.Name);
            Assert.Equal("Finish", viewModel.NextText);
            Assert.Equal(2450, _env.Query.GetPastureCover(11, Today).Cover);
            Assert.Equal(PastureCoverStatus.Pending, _env.Query.GetPastureCover(11, Today).Status);

            viewModel.PastureCover = "lots";
            viewModel.Previous();
            // "lots" replaces the uploaded 2600 with no cover, and the row goes back to Pending.
            Assert.Null(_env.Query.GetPastureCover(12, Today).Cover);
            Assert.Equal(PastureCoverStatus.Pending, _env.Query.GetPastureCover(12, Today).Status);
        }

        [Fact]
        public void YesterdaysFarmWalkCanBeContinuedOnceAndContinuingMovesItsCovers()
        {
            // Paddock 2 had no cover yesterday, so yesterday's walk counts as unfinished and is
            // offered.
            _env.Query.UpdatePastureCover(Cover(1, 11, 2300, Today.AddDays(-1), PastureCoverStatus.Uploaded));
            var viewModel = NewHomeViewModel();
            viewModel.SelectFarm(1);

            Assert.True(viewModel.CanContinueYesterdaysFarmWalk());
            viewModel.ContinueYesterdaysFarmWalk();

            // Continuing moves the cover to today, after which it is no longer offered.
            Assert.False(viewModel.CanContinueYesterdaysFarmWalk());
            Assert.Equal(2300, _env.Query.GetPastureCover(11, Today).Cover);
            Assert.Null(_env.Query.GetPastureCover(11, Today.AddDays(-1)).Cover);
            Assert.Contains("multiday_farm_walk", File.ReadAllText(Path.Combine(_env.Folder, "analytics.log")));
        }

        [Fact]
        public void YesterdaysFarmWalkIsNotOfferedWhenEveryPaddockInRotationHadACover()
        {
            // Both paddocks in rotation got a cover yesterday, so that walk counts as finished.
            _env.Query.UpdatePastureCover(Cover(1, 11, 2300, Today.AddDays(-1), PastureCoverStatus.Uploaded));
            _env.Query.UpdatePastureCover(Cover(1, 12, 2400, Today.AddDays(-1), PastureCoverStatus.Uploaded));
            var viewModel = NewHomeViewModel();
            viewModel.SelectFarm(1);

            Assert.False(viewModel.CanContinueYesterdaysFarmWalk());
        }

        private HomeViewModel NewHomeViewModel()
        {
            var auth = new MindaAuthorizationService();
            // no API: the background refresh that SelectFarm starts fails before it touches the database
            return new HomeViewModel(auth, auth, _env.Settings, new RefreshFarmsAndPaddocksService(null, _env.Query, _env.Settings), _env.Query,
                new UploadPastureCoverEventsService(null, _env.Query), new AnalyticsService(Path.Combine(_env.Folder, "analytics.log")));
        }
    }
}
