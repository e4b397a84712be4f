/*
 * Steps through the paddocks of one farm walk in walk order, keeping a zero-based index into the
 * list and the cover value being edited for the current paddock. LoadPaddocks must run first
 * because it fills the list, the walk date and the farm that saving needs. SetCurrentPaddock then
 * picks the starting paddock. Next and Previous save the edited cover if it changed, move the
 * index and reload the editor from the new paddock. The text properties build labels from the
 * current paddock and its neighbours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORVIREN.MINDAPasture.Core.Domain.Model;
using DORVIREN.MINDAPasture.Core.Services;
using DORVIREN.MINDASuite.Core.Utilities;

namespace DORVIREN.MINDAPasture.Core.ViewModels
{
	public class EnterPastureCoverViewModel
	{
		private List<FarmWalkPaddock> _paddocksInWalkOrder;
		private int _currentPaddockIndex;
		private DateTime _farmWalkDate;
		private Farm _farm;
		/// <summary>
		/// Edited cover for the current paddock; null when the typed text does not parse, and
		/// compared with the stored cover to decide whether to save.
		/// </summary>
		private decimal? _pastureCoverDecimal;

		/// <summary>
		/// Returns null once the index reaches Count, e.g. with 3 paddocks an index of 3 gives
		/// null.
		/// </summary>
		public FarmWalkPaddock CurrentPaddock{ get{ if( _currentPaddockIndex + 1 > _paddocksInWalkOrder.Count ) return null; return _paddocksInWalkOrder[_currentPaddockIndex]; } }
		public FarmWalkPaddock PreviousPaddock{ get{ if( _currentPaddockIndex - 1 < 0 ) return null; return _paddocksInWalkOrder[_currentPaddockIndex - 1]; } }
		/// <summary>
		/// Null when the current paddock is the last one (3 paddocks, index 2), which makes
		/// NextText show "Finish".
		/// </summary>
		public FarmWalkPaddock NextPaddock{ get{ if( _currentPaddockIndex + 1 > _paddocksInWalkOrder.Count - 1 ) return null; return _paddocksInWalkOrder[_currentPaddockIndex + 1]; } }
		public string HelperText
		{
			get
			{
				if(!CurrentPaddock.InRotation )
					return "Out of rotation";
				return string.Empty;
			}
		}

		public string TotallyUselessText
		{
			get
			{
				return "You can exit at any time by selecting Done.";
			}
		}

		public string PreviousPastureCoverText
		{
			get
			{
				// The age part comes from GetDifferenceString, measured from the previous cover
				// date to this walk's date.
				if( CurrentPaddock.PreviousPastureCover.HasValue )
					return CurrentPaddock.PreviousPastureCover + " kg DM/ha (" + CurrentPaddock.PreviousPastureCoverDate.GetDifferenceString(_farmWalkDate) + ")";
				return "No previous pasture covers";
			}
		}

		public string NextText
		{
			get
			{
				if( NextPaddock == null )
					return "Finish";
				// The newline puts "Next" on one line and the shortened paddock name in brackets
				// below it.
				return string.Format("Next{1}({0})", TrimAndEllipse(NextPaddock.Name, 20), Environment.NewLine );
			}
		}

		public string PreviousText
		{
			get
			{
				if( PreviousPaddock == null )
					return string.Empty;
				return string.Format("Previous{1}({0})", TrimAndEllipse(PreviousPaddock.Name, 20), Environment.NewLine );
			}
		}

		private string TrimAndEllipse(string stringToTrim, int limit)
		{
			// Keeps limit - 3 characters plus "...", so the result is exactly limit long; a
			// 25-character name with limit 20 becomes 17 characters followed by "...".
			if( stringToTrim.Length > limit )
				return stringToTrim.Substring(0, limit - 3) + "...";
			return stringToTrim;
		}

        public string PastureCover
        {
            // A null cover gives an empty string, because Nullable.ToString returns "" when there
            // is no value.
            get { return _pastureCoverDecimal.ToString(); }
            set
            {
                decimal convertedValue;
                // Any text that fails to parse, including empty text, clears the cover to null,
                // and a later save stores it as a cleared cover.
                if (decimal.TryParse(value, out convertedValue))
                    _pastureCoverDecimal = convertedValue;
                else
                    _pastureCoverDecimal = null;
            }
        }

        private IQueryService _queryService;
		private PastureApplicationSettings _settings;


		public EnterPastureCoverViewModel(IQueryService queryService, PastureApplicationSettings settings)
		{
			_queryService = queryService;
			_settings = settings;
			_paddocksInWalkOrder = new List<FarmWalkPaddock>();
		}

		public void LoadPaddocks( DateTime farmWalkDate )
		{
			_paddocksInWalkOrder = _queryService.GetFarmWalk(_settings.SelectedFarmID.Value, farmWalkDate);

			// Only the date part is kept, so saved covers carry the walk day at midnight.
			_farmWalkDate = farmWalkDate.Date;
			_farm = _queryService.GetFarm( _settings.SelectedFarmID.Value );
		}

		public void  SaveCurrentPasture()
		{
			// Nullable comparison: null against null counts as unchanged and is not saved, while
			// 1500 against null counts as changed and is saved.
			if (_pastureCoverDecimal != CurrentPaddock.CurrentPastureCover)
			{
				var pastureCover = new PastureCover()
				{
					FarmId = _farm.ID,
					FarmName = _farm.Name,
					FarmOwnerName = _farm.OwnerName,
					PaddockId = CurrentPaddock.ID,
					Cover = _pastureCoverDecimal,
					Date = _farmWalkDate,
					Status = PastureCoverStatus.Pending,
					PaddockName = CurrentPaddock.Name
				};
				_queryService.UpdatePastureCover(pastureCover);

				// Copies the saved value into the in-memory paddock so later comparisons and
				// summaries see it without a reload.
				CurrentPaddock.CurrentPastureCover = pastureCover.Cover;
			}
		}

		public void SetCurrentPaddock( int paddockID )
		{
			var paddockToSetAsCurrent = _paddocksInWalkOrder.FirstOrDefault(x => x.ID == paddockID);
			if( paddockToSetAsCurrent == null )
				throw new Exception("Paddock with specified paddockID could not be found in list");
			_currentPaddockIndex = _paddocksInWalkOrder.IndexOf(paddockToSetAsCurrent);
			_pastureCoverDecimal = CurrentPaddock.CurrentPastureCover;
		}

		public void Next()
		{
			// Saving happens before the index moves, so the edit is stored against the paddock it
			// was typed for.
			SaveCurrentPasture();
			_currentPaddockIndex++;
			_pastureCoverDecimal = CurrentPaddock.CurrentPastureCover;
		}

		public void Previous()
		{
			SaveCurrentPasture();
			_currentPaddockIndex--;
			_pastureCoverDecimal = CurrentPaddock.CurrentPastureCover;
		}
	}
}
