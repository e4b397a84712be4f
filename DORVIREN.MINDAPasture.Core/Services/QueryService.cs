/*
 * Reads and writes farms, paddocks and pasture cover records through one shared SQLite connection,
 * and builds the farm menu and farm walk lists from them. Every public method that touches the
 * connection does so under the same lock. Methods call each other while already holding it, which
 * works because C# locks are re-entrant on the same thread. Batch updates run inside a
 * transaction. The farm walk methods turn paddocks into FarmWalkPaddock rows with current and
 * previous covers, sorted by walk order and then by a natural sort of the name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORVIREN.MINDAPasture.Core.Domain.Model;
using DORVIREN.MINDASuite.Core.Utilities;
using SQLite;

namespace DORVIREN.MINDAPasture.Core.Services
{
    public class QueryService : IQueryService
    {
        /// <summary>
        /// Serialises all access to _context, so concurrent callers never use the connection at the
        /// same time.
        /// </summary>
        private readonly object _lock = new object();
        private SQLiteConnection _context;
        /// <summary>
        /// The connection is supplied by the caller and is never closed or disposed here.
        /// </summary>
        public QueryService(SQLiteConnection context)
        {
            _context = context;
        }

        public IEnumerable<Farm> GetAllFarms()
        {
            lock (_lock) return _context.Table<Farm>().ToList();
        }

        public IEnumerable<Farm> GetAccessFarms()
        {
            lock (_lock) return _context.Table<Farm>().Where(x => x.HasAccess).ToList();
        }

        public void UpdateFarms(IEnumerable<Farm> farms) 
        {
            lock (_lock)
            {
                // The loop runs as one transaction, so a failure part way through leaves none of
                // the batch written.
                _context.RunInTransaction(() =>
                {
                    foreach (var farm in farms)
                    {
                        // Rows are matched by primary key, so an existing farm is overwritten and
                        // a new one is inserted.
                        _context.InsertOrReplace(farm);
                    }
                });
            }
        }

        public void UpdateFarm(Farm farm)
        {
            lock (_lock)
            {
                _context.InsertOrReplace(farm);
            }
        }

        public void UpdatePaddocks(IEnumerable<Paddock> paddocks)
        {
            lock (_lock)
            {
                _context.RunInTransaction(() =>
                {
                    foreach (var paddock in paddocks)
                    {
                        _context.InsertOrReplace(paddock);
                    }
                });
            }
        }

        public void DeleteAllFarms()
        {
            lock (_lock) _context.DeleteAll<Farm>();
        }

        public void DeleteFarm(Farm farm)
        {
            lock (_lock)  _context.Delete(farm);
        }

        public Farm GetFarm(int farmId)
        {
            // Returns null when no farm has that primary key.
            lock (_lock) return _context.Find<Farm>(farmId);
        }

        public Paddock GetPaddock(int paddockId)
        {
            lock (_lock) return _context.Find<Paddock>(paddockId);
        }

        public IEnumerable<MenuFarm> GetFarmsForMenu()
        {
            // GetAccessFarms and GetAllUnsentOrUploadingPastureEvents take _lock again; this is
            // fine because the thread already holds it.
            lock (_lock)
            {
                LogHelper.Info("MenuFarmsQuery", "Retrieving current Farms");
                // Farms the user can access are listed as enabled; their UnsentEventsCount keeps
                // its default until the merge below.
                var enabledFarms = GetAccessFarms().Select(x => new MenuFarm { Name = x.Name, OwnerName = x.OwnerName, ID = x.ID, IsEnabled = true}).ToList();

                LogHelper.Info("MenuFarmsQuery", "Retrieving all Farms with unsent pastures against them");
                // Builds one entry per farm that has Pending or Uploading covers. The name and
                // owner come from the first cover in each group.
                var disabledFarms = GetAllUnsentOrUploadingPastureEvents()
                    .GroupBy(x => x.FarmId)
                    .Select(x => new MenuFarm
                    {
                        ID = x.First().FarmId,
                        Name = x.First().FarmName,
                        OwnerName = x.First().FarmOwnerName,
                        UnsentEventsCount = x.Count()
                    })
                    .Distinct().ToList();

                // Merges the two lists by ID. For example, with access to farms 1 and 2, three
                // pending covers on farm 2 and one on farm 5, the result is farm 1 (enabled), farm
                // 2 (enabled, count 3) and farm 5 (disabled, count 1).
                foreach (var farm in disabledFarms)
                {
                    var currentMenuFarm = enabledFarms.FirstOrDefault(x => x.ID == farm.ID);
                    if (currentMenuFarm == null)
                    {
                        farm.IsEnabled = false;
                        enabledFarms.Add(farm);
                    }
                    else
                    {
                        currentMenuFarm.UnsentEventsCount = farm.UnsentEventsCount;
                    }
                }

                return enabledFarms;
            }
        }

        public void ClearFarmsAccess()
        {
            lock (_lock)
            {
                // Sets HasAccess to false on every Farm row, so GetAccessFarms returns nothing
                // until farms are written again.
                _context.Execute("UPDATE Farm SET HasAccess=?", new object[] { false });
            }
        }

        public void UpdatePastureEvent(PastureCover pastureEvent)
        {
            lock (_lock)
            {
                // Update only changes an existing row by primary key; unlike InsertOrReplace, it
                // adds no row.
                _context.Update(pastureEvent);
            }
        }

        public List<PastureCover> GetAllUnsentOrUploadingPastureEvents()
        {
            lock (_lock)
            {
                // Keeps only covers whose status is Uploading or Pending.
                return _context.Table<PastureCover>().Where(x => x.Status == PastureCoverStatus.Uploading || x.Status == PastureCoverStatus.Pending).ToList();
            }
        }

        public bool PaddocksExistForFarm(int farmId)
        {
            lock (_lock)
            {
                return _context.ExecuteScalar<int>("SELECT COUNT(*) FROM Paddock WHERE FarmID=?", new object[] { farmId }) > 0;
            }
        }

        public List<Paddock> GetAllPaddocksForFarm(int farmID)
        {
            lock (_lock)
            {
                return _context.Table<Paddock>().Where(x => x.FarmId == farmID).ToList();
            }
        }

        public void UpdatePastureCovers(IEnumerable<PastureCover> pastureCovers)
        {
            lock (_lock)
            {
                // Each item goes through the duplicate check in UpdatePastureCoverActual, all
                // inside one transaction.
                _context.RunInTransaction(() =>
                {
                    foreach (var pastureCover in pastureCovers)
                    {
                        UpdatePastureCoverActual(pastureCover);
                    }
                });
            }
        }

        public void UpdatePastureCover(PastureCover cover)
        {
            lock (_lock) 
            {
                UpdatePastureCoverActual(cover);
            }
        }

        /// <summary>
        /// Expects the caller to hold _lock. It looks up the stored cover for the same paddock and
        /// exact date before writing.
        /// </summary>
        private void UpdatePastureCoverActual(PastureCover cover)
        {
            var current = GetPastureCover(cover.PaddockId, cover.Date);
            if (current == null)
            {
                _context.InsertOrReplace(cover);
                return;
            }

            // An incoming Uploaded record does not overwrite a stored record that is not yet
            // Uploaded and has a different cover. For example, if local Pending cover is 2100 and
            // the incoming Uploaded cover is 1900, the local row is kept. With equal covers, or a
            // stored row that is already Uploaded, the incoming record replaces it.
            if (cover.Status == PastureCoverStatus.Uploaded && current.Status != PastureCoverStatus.Uploaded &&
                current.Cover != cover.Cover)
                return;

            _context.InsertOrReplace(cover);
        }

        /// <summary>
        /// Gets the information required to populate the farm walk list
        /// </summary>
        /// <param name="farmId"> Farm Id to populate for</param>
        /// <param name="dateTime">The DateTime to use as the base date for the farm walk</param>
        public List<FarmWalkPaddock> GetFarmWalk(int farmId, DateTime dateTime)
        {
            lock (_lock)
            {
                var paddocks = GetAllPaddocksForFarm(farmId)
                    .Select(p => new FarmWalkPaddock
                    {
                        ID = p.ID,
                        Name = p.Name,
                        FarmId = p.FarmId,
                        Area = p.Area,
                        WalkOrder = p.WalkOrder,
                        InRotation = p.InRotation
                    }).ToList();

                // Runs one query per paddock, newest cover first, so the searches below meet later
                // dates first.
                foreach (var paddock in paddocks)
                {
                    var pastures = _context.Table<PastureCover>()
                        .Where(pc => pc.PaddockId == paddock.ID)
                        .OrderByDescending(pc => pc.Date)
                        .ToList();

                    // Current cover must fall on the same calendar day as dateTime; the time of
                    // day is ignored.
                    var current = pastures.FirstOrDefault(x => x.Date.Date == dateTime.Date);
                    if (current != null)
                    {
                        paddock.CurrentPastureCover = current.Cover;
                        paddock.CurrentPastureCoverStatus = current.Status;
                    }

                    // Because the list is newest first, Find returns the latest cover dated before
                    // the walk day. A MinValue date is treated as having no previous cover.
                    var previous = pastures.Find(x => x.Date.Date < dateTime.Date);
                    if (previous != null && previous.Date != DateTime.MinValue)
                    {
                        paddock.PreviousPastureCover = previous.Cover;
                        paddock.PreviousPastureCoverDate = previous.Date;
                    }
                    else
                    {
                        paddock.PreviousPastureCover = null;
                    }
                }

                // Turns digit runs into ints so they sort by number; anything that fails to parse,
                // including runs too large for an int, stays a string.
                Func<string, object> convert = str =>
                {
                    try
                    {
                        return int.Parse(str);
                    }
                    catch
                    {
                        return str;
                    }
                };

                // Paddocks without a WalkOrder sort last. Ties are broken by name with spaces
                // removed and split on digit runs, so "Paddock 12" is compared as "Paddock" then
                // 12.
                return paddocks
                    .OrderBy(p => p.WalkOrder ?? Int32.MaxValue)
                    .ThenBy(p => System.Text.RegularExpressions.Regex.Split(p.Name.Replace(" ", ""), "([0-9]+)").Select(convert), new EnumerableComparer<object>())
                    .ToList();
            }
        }

        /// <summary>
        /// Sets the window for a recent walk by season. A date in Sept–Feb gives 15 days back,
        /// Mar–May 20 days and Jun–Aug 30 days; 10 July gives 10 June.
        /// </summary>
        private DateTime EarliestRelevantDate(DateTime date)
        {
            if (date.Month >= 9 || date.Month <= 2) //Sept - Feb = 15 days prior
            {
                return date.AddDays(-15);
            }

            if (date.Month >= 3 && date.Month <= 5) //March - May = 20 Days prior
            {
                return date.AddDays(-20);
            }

            //June - August = 30 days
            return date.AddDays(-30);
        }

        /// <summary>
        /// Gets the most recent farm walk data for the farm
        /// </summary>
        /// <param name="farmId"> Farm Id to populate for</param>
        public Tuple<DateTime, List<FarmWalkPaddock>> GetMostRecentFarmWalk(int farmId)
        {
            lock (_lock)
            {
                var paddocks = GetAllPaddocksForFarm(farmId)
                    .Select(p => new FarmWalkPaddock
                    {
                        ID = p.ID,
                        Name = p.Name,
                        FarmId = p.FarmId,
                        Area = p.Area,
                        WalkOrder = p.WalkOrder,
                        InRotation = p.InRotation
                    }).ToList();

                // Only covers with a value count here, across the whole farm, newest first.
                var pastures = _context.Table<PastureCover>()
                    .Where(pc => pc.FarmId == farmId && pc.Cover != null)
                    .OrderByDescending(pc => pc.Date)
                    .ToList();

                // The walk date becomes the newest cover's date if it is on or after the window
                // start. Otherwise it stays at the window start, where no cover can fall.
                var mostRecentFarmWalk = EarliestRelevantDate(DateTime.Now).Date;
                if (pastures.Any() && pastures[0].Date >= mostRecentFarmWalk.Date)
                {
                    mostRecentFarmWalk = pastures[0].Date;
                }

                foreach (var paddock in paddocks)
                {
                    // This matches on calendar day and paddock, so covers from any time that day
                    // count.
                    var current = pastures.FirstOrDefault(x => x.Date.Date == mostRecentFarmWalk.Date && x.PaddockId == paddock.ID);
                    if (current != null)
                    {
                        paddock.CurrentPastureCover = current.Cover;
                        paddock.CurrentPastureCoverStatus = current.Status;
                    }

                    // The first match in the newest-first list is this paddock's latest cover
                    // before the walk day.
                    var previous = pastures.FirstOrDefault(x => x.Date.Date < mostRecentFarmWalk.Date && x.PaddockId == paddock.ID);
                    if (previous != null && previous.Date != DateTime.MinValue)
                    {
                        paddock.PreviousPastureCover = previous.Cover;
                        paddock.PreviousPastureCoverDate = previous.Date;
                    }
                    else
                    {
                        paddock.PreviousPastureCover = null;
                    }
                }

                Func<string, object> convert = str =>
                {
                    try
                    {
                        return int.Parse(str);
                    }
                    catch
                    {
                        return str;
                    }
                };

                var paddockList = paddocks
                    .OrderBy(p => p.WalkOrder ?? Int32.MaxValue)
                    .ThenBy(p => System.Text.RegularExpressions.Regex.Split(p.Name.Replace(" ", ""), "([0-9]+)").Select(convert),
                        new EnumerableComparer<object>())
                    .ToList();

                // Returns MinValue as the date when there are no covers or the newest is older
                // than the window, so callers can tell there was no recent walk.
                if (pastures.Any() && pastures[0].Date >= mostRecentFarmWalk.Date)
                {
                    return Tuple.Create(pastures[0].Date, paddockList);
                }
                else
                {
                    return Tuple.Create(DateTime.MinValue, paddockList);
                }
            }
        }

        public void DeleteAllPaddocksForFarm(int farmID)
        {
            lock (_lock)
            {
                _context.Execute("DELETE FROM Paddock WHERE FarmID=?", new object[] { farmID });
            }
        }

        public void DeleteUploadedPastureCovers(DateTime date, int farmId)
        {
            lock (_lock)
            {
                // Removes Uploaded covers for the farm dated on or before date. Status is passed
                // as the enum's integer value.
                _context.Execute("DELETE FROM PastureCover WHERE Status=? AND date <=? and FarmId=?", new object[] { (int)PastureCoverStatus.Uploaded, date.ToString("yyyy-MM-dd HH:mm:ss"), farmId });
            }
        }

        public List<PastureCover> GetAllUnsentOrUploadingPastureCoverEvents()
        {
            // Includes every status except Uploaded.
            lock (_lock) return _context.Table<PastureCover>().Where(x => x.Status != PastureCoverStatus.Uploaded).ToList();
        }

        public PastureCover GetPastureCover(int paddockId, DateTime dateTime)
        {
            lock (_lock)
            {
                // Date must match exactly, including the time of day.
                return _context.Table<PastureCover>().FirstOrDefault(x => x.PaddockId == paddockId && x.Date == dateTime);
            }
        }

        public List<PastureCover> GetPastureCovers(int farmId, DateTime dateTime)
        {
            lock (_lock)
            {
                // Covers with a null Cover value are left out.
                return _context.Table<PastureCover>().Where(x => x.FarmId == farmId && x.Date == dateTime && x.Cover != null).ToList();
            }
        }

        public List<PastureCover> GetPastureCovers(int farmId)
        {
            lock (_lock)
            {
                return _context.Table<PastureCover>().Where(x => x.FarmId == farmId).ToList();
            }
        }

        public int GetUnsentPastureCoversCount(int farmId)
        {
            lock (_lock)
            {
                // Counts every status except Uploaded for this farm.
                return _context.Table<PastureCover>().Count(x => x.FarmId == farmId && x.Status != PastureCoverStatus.Uploaded);
            }
        }

        public int GetUnsentPastureCoversCount()
        {
            lock (_lock)
            {
                return _context.Table<PastureCover>().Count(x => x.Status != PastureCoverStatus.Uploaded);
            }
        }

        /// <summary>
        /// Mutates the caller's objects. They end up with the original date, a null Cover and
        /// Pending status. An empty list does nothing and takes no lock.
        /// </summary>
        public void MovePastureCovers(List<PastureCover> pastureCovers, DateTime to)
        {
            if (pastureCovers.Any())
            {
                lock (_lock)
                {
                    // Every item is reset to the first item's date, so the list is expected to
                    // share one date.
                    var originalDate = pastureCovers.FirstOrDefault().Date;

                    // The first pass writes each cover at the new date as Pending.
                    pastureCovers.ForEach(x =>
                    {
                        x.Date = to;
                        x.Status = PastureCoverStatus.Pending;
                    });


                    foreach (var pastureCover in pastureCovers)
                    {
                        _context.InsertOrReplace(pastureCover);
                    }

                    // The second pass writes the same objects back at the original date with Cover
                    // cleared.
                    pastureCovers.ForEach(x =>
                    {
                        x.Date = originalDate;
                        x.Cover = null;
                    });

                    foreach (var pastureCover in pastureCovers)
                    {
                        _context.InsertOrReplace(pastureCover);
                    }
                }
            }
        }
    }
}
