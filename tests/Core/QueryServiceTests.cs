/*
 * Tests QueryService directly against a fresh database for each test: farm walk order, how
 * uploaded covers merge with local ones, moving covers to another day, the farms menu, and
 * deleting uploaded covers. The constructor stores farm 1 with four paddocks, and only "Back"
 * among them has a walk order.
 */
using System.Linq;
using DORVIREN.MINDAPasture.Core.Domain.Model;
using Xunit;
using static DORVIREN.MINDAPasture.Tests.TestEnvironment;

namespace DORVIREN.MINDAPasture.Tests.Core
{
    public class QueryServiceTests
    {
        /// <summary>
        /// Each test instance gets its own temp folder, so each test starts with only the
        /// constructor's data.
        /// </summary>
        private readonly TestEnvironment _env = new TestEnvironment();

        public QueryServiceTests()
        {
            _env.Query.UpdateFarm(new Farm { ID = 1, Name = "Riverside", HasAccess = true });
            // The names make natural order (1, 2, 10) differ from plain string order (1, 10, 2).
            _env.Query.UpdatePaddocks(new[]
            {
                new Paddock { ID = 11, FarmId = 1, Name = "Paddock 10" },
                new Paddock { ID = 12, FarmId = 1, Name = "Paddock 2" },
                new Paddock { ID = 13, FarmId = 1, Name = "Back", WalkOrder = 1 },
                new Paddock { ID = 14, FarmId = 1, Name = "Paddock 1" }
            });
        }

        [Fact]
        public void FarmWalkIsInWalkOrderThenNaturalNameOrderWithTodaysAndPreviousCovers()
        {
            _env.Query.UpdatePastureCover(Cover(1, 12, 2500, Today));
            _env.Query.UpdatePastureCover(Cover(1, 12, 2000, Today.AddDays(-3), PastureCoverStatus.Uploaded));

            var walk = _env.Query.GetFarmWalk(1, Today);

            // Back comes first because of its walk order 1. The rest have none and follow in
            // natural name order.
            Assert.Equal(new[] { "Back", "Paddock 1", "Paddock 2", "Paddock 10" }, walk.Select(x => x.Name));
            var paddock2 = walk[2];
            // walk[2] is Paddock 2 (ID 12). Today's pending 2500 is its current cover, and the
            // uploaded 2000 from three days ago is its previous cover.
            Assert.Equal(2500, paddock2.CurrentPastureCover);
            Assert.Equal(PastureCoverStatus.Pending, paddock2.CurrentPastureCoverStatus);
            Assert.Equal(2000, paddock2.PreviousPastureCover);
            Assert.Equal(Today.AddDays(-3), paddock2.PreviousPastureCoverDate);
            Assert.Null(walk[0].CurrentPastureCover);
        }

        [Fact]
        public void AnUploadedCoverNeverOverwritesADifferentLocalCover()
        {
            _env.Query.UpdatePastureCover(Cover(1, 12, 2500, Today));

            // An upload reporting 2400 for the same paddock and day does not replace the local
            // 2500, which stays Pending.
            _env.Query.UpdatePastureCover(Cover(1, 12, 2400, Today, PastureCoverStatus.Uploaded));
            Assert.Equal(2500, _env.Query.GetPastureCover(12, Today).Cover);
            Assert.Equal(PastureCoverStatus.Pending, _env.Query.GetPastureCover(12, Today).Status);

            // An upload with the same value only marks the local cover Uploaded. Farm 1 still has
            // a single cover row.
            _env.Query.UpdatePastureCover(Cover(1, 12, 2500, Today, PastureCoverStatus.Uploaded));
            Assert.Equal(PastureCoverStatus.Uploaded, _env.Query.GetPastureCover(12, Today).Status);
            Assert.Single(_env.Query.GetPastureCovers(1));
        }

        [Fact]
        public void MovePastureCoversMovesThemToTheDayAsPendingAndLeavesTheOldDayWithNoCover()
        {
            _env.Query.UpdatePastureCover(Cover(1, 12, 2300, Today.AddDays(-1), PastureCoverStatus.Uploaded));

            // Yesterday's covers for farm 1 are moved to Today.
            _env.Query.MovePastureCovers(_env.Query.GetPastureCovers(1, Today.AddDays(-1)), Today);

            var moved = _env.Query.GetPastureCover(12, Today);
            Assert.Equal(2300, moved.Cover);
            Assert.Equal(PastureCoverStatus.Pending, moved.Status);
            // A row for yesterday still exists, now with no cover. Otherwise reading its Cover
            // would throw.
            Assert.Null(_env.Query.GetPastureCover(12, Today.AddDays(-1)).Cover);
        }

        [Fact]
        public void FarmsForMenuListAFarmWithoutAccessButWithUnsentCoversAsDisabled()
        {
            // Farm 2 has no access but holds a pending cover. Paddock 21 is not stored as a
            // paddock.
            _env.Query.UpdateFarm(new Farm { ID = 2, Name = "Old Farm", HasAccess = false });
            _env.Query.UpdatePastureCover(Cover(2, 21, 1900, Today));
            _env.Query.UpdatePastureCover(Cover(1, 12, 2000, Today, PastureCoverStatus.Uploaded));

            var farms = _env.Query.GetFarmsForMenu().ToList();

            Assert.Equal(2, farms.Count);
            Assert.True(farms[0].IsEnabled);
            // Farm 1's only cover is uploaded, so it counts no unsent events.
            Assert.Equal(0, farms[0].UnsentEventsCount);
            Assert.Equal(2, farms[1].ID);
            Assert.False(farms[1].IsEnabled);
            Assert.Equal(1, farms[1].UnsentEventsCount);
        }

        [Fact]
        public void DeleteUploadedPastureCoversKeepsPendingAndNewerCovers()
        {
            _env.Query.UpdatePastureCover(Cover(1, 11, 2000, Today.AddDays(-5), PastureCoverStatus.Uploaded));
            _env.Query.UpdatePastureCover(Cover(1, 12, 2100, Today.AddDays(-5)));
            _env.Query.UpdatePastureCover(Cover(1, 13, 2200, Today, PastureCoverStatus.Uploaded));

            // Against the cutoff of yesterday, only the uploaded cover from five days ago goes.
            // The pending cover of the same age and today's uploaded cover stay.
            _env.Query.DeleteUploadedPastureCovers(Today.AddDays(-1), 1);

            Assert.Equal(new[] { 12, 13 }, _env.Query.GetPastureCovers(1).Select(x => x.PaddockId).OrderBy(x => x));
        }
    }
}
