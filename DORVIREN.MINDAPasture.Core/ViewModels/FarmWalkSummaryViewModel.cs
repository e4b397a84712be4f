/*
 * Builds the farm walk summary: one PaddockSummaryViewModel row per paddock, sorted by the saved
 * settings, plus an area-weighted average cover. The constructor creates the rows and calls
 * Calculate. Calculate recomputes each row, sorts Paddocks again and recomputes the average. The
 * average reads the raw paddock list rather than the rows. Each sort falls back to ordering by
 * name, with names split into text and number chunks.
 */
using System;
using System.Collections.Generic;
using DORVIREN.MINDAPasture.Core.Services;
using DORVIREN.MINDAPasture.Core.Domain.Model;
using System.Linq;
using DORVIREN.MINDAPasture.Core;
using DORVIREN.MINDASuite.Core.Utilities;
using System.Text.RegularExpressions;

namespace DORVIREN.MINDAPasture.Core.ViewModels
{
	public class FarmWalkSummaryViewModel
	{
		public List<PaddockSummaryViewModel> Paddocks;
		public const string EMPTY_VALUE = "-";
		private List<FarmWalkPaddock> _paddocks;
		private Farm _farm;
		private PastureApplicationSettings _settings;

		public FarmWalkSummaryViewModel (List<FarmWalkPaddock> paddocks, Farm farm, DateTime farmWalkDate, PastureApplicationSettings settings)
		{
			_farm = farm;
			_paddocks = paddocks;
			_settings = settings;
			if (paddocks.Any ()) {
				Paddocks = paddocks.Select(x => new PaddockSummaryViewModel(x, farm, farmWalkDate)).ToList();
			} else {
				Paddocks = new List<PaddockSummaryViewModel> ();
			}
			Calculate ();
		}

		public string PrePostGrazingDisplay {
			get {
				if (_farm == null) {
					return string.Empty;
				}
				// An unset target shows as "-", e.g. "-/1500" when only the post-grazing target is
				// set.
				return string.Format ("{0}/{1}", _farm.PreGrazingTarget.HasValue ? _farm.PreGrazingTarget.Value.ToString () : "-", _farm.PostGrazingTarget.HasValue ? _farm.PostGrazingTarget.Value.ToString () : "-");
			}
		}

		public string AveragePastureCoverDisplay { get; private set; }

		/// <summary>
		/// Goes back 15 days for dates from September to February, 20 days for March to May, and 30
		/// days for June to August.
		/// </summary>
		public DateTime EarliestRelevantDate(DateTime date)
		{
			if (date.Month >= 9 || date.Month <= 2)
			{
				return date.AddDays(-15);
			}
			else if (date.Month >= 3 && date.Month <= 5)
			{
				return date.AddDays(-20);
			}
			else
			{
				return date.AddDays(-30);
			}
		}

		public void Calculate ()
		{
			foreach (PaddockSummaryViewModel paddock in Paddocks)
			{
				// Rows are recalculated first because the sort keys below read their computed
				// values.
				paddock.Calculate();
			}

			// Turns digit runs into ints and leaves other chunks as strings. Digit runs too large
			// for int fail to parse and stay as strings.
			Func<string, object> convert = (str) =>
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

			// Only the primary key follows the chosen direction; the name tiebreaker always uses
			// ThenBy, so it stays ascending.
			if (_settings.SummarySortDirection == PastureApplicationSettings.SortDirection.Descending)
			{
				switch (_settings.SummarySortOrder)
				{
					case PastureApplicationSettings.SortOrder.Name:
						// Spaces are removed and the capture group keeps the digits, so "Paddock
						// 10" splits into "Paddock", "10" and "" and becomes "Paddock", 10, "".
						Paddocks = Paddocks.OrderByDescending(p => Regex.Split(p.Name.Replace(" ", ""), "([0-9]+)").Select(convert), new EnumerableComparer<object>()).ToList();
						break;
					case PastureApplicationSettings.SortOrder.Time:
						Paddocks = Paddocks.OrderByDescending(x => x.PreviousPastureCoverDate)
										   .ThenBy(p => Regex.Split(p.Name.Replace(" ", ""), "([0-9]+)").Select(convert), new EnumerableComparer<object>()).ToList();
						break;
					case PastureApplicationSettings.SortOrder.LatestCover:
						// A missing cover maps to -1, so it sorts below any real value: last when
						// descending, first when ascending.
						Paddocks = Paddocks.OrderByDescending(x => x.CurrentPastureCover.HasValue ? x.CurrentPastureCover : -1)
										   .ThenBy(p => Regex.Split(p.Name.Replace(" ", ""), "([0-9]+)").Select(convert), new EnumerableComparer<object>()).ToList();
						break;
					case PastureApplicationSettings.SortOrder.Area:
						Paddocks = Paddocks.OrderByDescending(x => x.Area.HasValue ? x.Area : -1)
										   .ThenBy(p => Regex.Split(p.Name.Replace(" ", ""), "([0-9]+)").Select(convert), new EnumerableComparer<object>()).ToList();
						break;
					case PastureApplicationSettings.SortOrder.AvailableDryMatter:
					// Any unrecognised sort order falls through to ordering by available dry
					// matter.
					default:
						Paddocks = Paddocks.OrderByDescending(x => x.CurrentAvailableDryMatter.HasValue ? x.CurrentAvailableDryMatter : -1)
										   .ThenBy(p => Regex.Split(p.Name.Replace(" ", ""), "([0-9]+)").Select(convert), new EnumerableComparer<object>()).ToList();
						break;
				}
			}
			else
			{
				switch (_settings.SummarySortOrder)
				{
					case PastureApplicationSettings.SortOrder.Name:
						Paddocks = Paddocks.OrderBy(p => Regex.Split(p.Name.Replace(" ", ""), "([0-9]+)").Select(convert), new EnumerableComparer<object>()).ToList();
						break;
					case PastureApplicationSettings.SortOrder.Time:
						Paddocks = Paddocks.OrderBy(x => x.PreviousPastureCoverDate)
										   .ThenBy(p => Regex.Split(p.Name.Replace(" ", ""), "([0-9]+)").Select(convert), new EnumerableComparer<object>()).ToList();
						break;
					case PastureApplicationSettings.SortOrder.LatestCover:
						Paddocks = Paddocks.OrderBy(x => x.CurrentPastureCover.HasValue ? x.CurrentPastureCover : -1)
										   .ThenBy(p => Regex.Split(p.Name.Replace(" ", ""), "([0-9]+)").Select(convert), new EnumerableComparer<object>()).ToList();
						break;
					case PastureApplicationSettings.SortOrder.Area:
						Paddocks = Paddocks.OrderBy(x => x.Area.HasValue ? x.Area : -1)
										   .ThenBy(p => Regex.Split(p.Name.Replace(" ", ""), "([0-9]+)").Select(convert), new EnumerableComparer<object>()).ToList();
						break;
					case PastureApplicationSettings.SortOrder.AvailableDryMatter:
					default:
						Paddocks = Paddocks.OrderBy(x => x.CurrentAvailableDryMatter.HasValue ? x.CurrentAvailableDryMatter : -1)
										   .ThenBy(p => Regex.Split(p.Name.Replace(" ", ""), "([0-9]+)").Select(convert), new EnumerableComparer<object>()).ToList();
						break;
				}
			}

			// Only in-rotation paddocks with a cover and a non-zero area count, so unmeasured
			// paddocks do not pull the average down.
			var paddocksWithCoversAndArea = _paddocks.Where(x => x.CurrentPastureCover != null && x.Area != null && x.Area != 0 && x.InRotation);
			if (paddocksWithCoversAndArea.Any())
			{
				// Weights each cover by area; for example, 2000 on 4 ha and 2600 on 2 ha gives
				// (8000 + 5200) / 6 = 2200.
				var averagePastureCover = paddocksWithCoversAndArea.Sum(x => x.CurrentPastureCover * x.Area) / paddocksWithCoversAndArea.Sum(x => x.Area);
				// Math.Round with no mode rounds halves to even, so 2200.5 shows as 2200.
				AveragePastureCoverDisplay = Math.Round(averagePastureCover.Value, 0).ToString();
			}
			else
			{
				// When no paddock qualifies, the average shows as "-".
				AveragePastureCoverDisplay = EMPTY_VALUE;
			}
		}
	}
}
