/*
 * Declares local data operations for farms, paddocks and pasture covers: reading, replacing and
 * deleting farm and paddock lists, building farm walks by farm and date, and reading, counting,
 * moving and deleting pasture covers.
 */
using System;
using System.Collections.Generic;
using DORVIREN.MINDAPasture.Core.Domain.Model;

namespace DORVIREN.MINDAPasture.Core.Services
{
    public interface IQueryService
    {
        IEnumerable<Farm> GetAllFarms();
        IEnumerable<Farm> GetAccessFarms();
        void UpdateFarm(Farm farm);
        void UpdateFarms(IEnumerable<Farm> farms);
        void DeleteAllFarms();
        void DeleteFarm(Farm farm);
        Farm GetFarm(int farmId);
        IEnumerable<MenuFarm> GetFarmsForMenu();
        void ClearFarmsAccess();
        void UpdatePaddocks(IEnumerable<Paddock> paddocks);
        List<Paddock> GetAllPaddocksForFarm(int farmID);
        Paddock GetPaddock(int paddockId);

        bool PaddocksExistForFarm(int farmId);

        List<FarmWalkPaddock> GetFarmWalk(int farmId, DateTime date);

        void DeleteAllPaddocksForFarm(int farmID);

        void UpdatePastureCover(PastureCover cover);
        /// <summary>
        /// Takes a paddock and a date, the same pair that forms the unique PastureCoverPaddockDate
        /// index on PastureCover.
        /// </summary>
        PastureCover GetPastureCover(int paddockId, DateTime dateTime);
        List<PastureCover> GetPastureCovers(int farmId);
        List<PastureCover> GetPastureCovers(int farmId, DateTime dateTime);
        void UpdatePastureCovers(IEnumerable<PastureCover> pastureCovers);
        void DeleteUploadedPastureCovers(DateTime date, int farmId);
        List<PastureCover> GetAllUnsentOrUploadingPastureCoverEvents();
        /// <summary>
        /// Get Unsent pasture covers number for the given farm
        /// </summary>
        /// <param name="farmId">farmId</param>
        /// <returns>Unsent pasture covers count</returns>
        int GetUnsentPastureCoversCount(int farmId);
        /// <summary>
        /// Get all Unsent pasture covers count
        /// </summary>
        int GetUnsentPastureCoversCount();

        /// <summary>
        /// Takes the covers to move and one target date that applies to all of them.
        /// </summary>
        void MovePastureCovers(List<PastureCover> pastureCovers, DateTime to);

        /// <summary>
        /// Returns a date paired with a list of farm walk paddocks, the same list type that
        /// GetFarmWalk returns for a given date.
        /// </summary>
        Tuple<DateTime, List<FarmWalkPaddock>> GetMostRecentFarmWalk(int farmId);
    }
}
