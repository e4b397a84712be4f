/*
 * Loads the farms the signed-in user can access and supplies dialog contents for the failure cases
 * of that load. LoadFarms runs the refresh service's download before it queries the access farms,
 * so the list reflects what was just downloaded. It catches nothing, so download or query errors
 * reach the caller. Farms never returns null: the constructor starts it empty and the getter
 * substitutes an empty list for null.
 */
using System.Linq;
using System.Collections.Generic;
using DORVIREN.MINDAPasture.Core.Services;
using DORVIREN.MINDAPasture.Core.Domain.Model;
using DORVIREN.MINDASuite.Core;
using DORVIREN.MINDASuite.Core.Services;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDAPasture.Core.Domain;

namespace DORVIREN.MINDAPasture.Core.ViewModels
{
	public class FarmSelectionViewModel 
	{
		private readonly string TAG = string.Format ("{0} {1} {2}",AppConstants.TAG, PastureAppConstants.TAG, "FarmSelectionViewModel");
		private IQueryService _queryService;
		private IMindaAuthorizationService _authorizationService;
		private RefreshFarmsAndPaddocksService _refreshService;
		private List<Farm> _farms;
		public readonly string NoAvailableFarmsMessage = "You don’t have any farms available.";

		public FarmSelectionViewModel( IMindaAuthorizationService authorizationService, IQueryService queryService, RefreshFarmsAndPaddocksService refreshService)
		{
			_authorizationService = authorizationService;
			_queryService = queryService;
			_refreshService = refreshService;
			ClearFarms ();
		}

		public List<Farm> Farms 
		{ 
			get 
			{ 
				// The setter accepts null, so this fallback keeps callers from having to
				// null-check.
				return _farms ?? new List<Farm> ();
			} 

			set
			{
				_farms = value;
			}
		}

		public void LoadFarms() {
			_refreshService.DownloadFarmsSync ();
			// ToList copies the query result so that later reads do not run the query again.
			_farms = _queryService.GetAccessFarms ().ToList ();
		}

		public void SignOut() {
			_authorizationService.SignOut();
		}

		public void ClearFarms() {
			Farms = new List<Farm> ();
		}
			
		/// <summary>
		/// Each read builds a new DialogContent, so a caller can change one without affecting later
		/// reads.
		/// </summary>
		public DialogContent NoInternetConnectionDialog {
			get {
				return new DialogContent () {
					Title = "Error",
					Message = "MINDA Pasture can't connect to the internet to get your farms.",
					PositiveButtonText = "Retry",
					NegativeButtonText = "Cancel"
				};
			}
		}

		public DialogContent MINDAWebErrorLoadingFarmsDialog {
			get {
				return new DialogContent () {
					Title = "Error",
					Message = "MINDA on the web has encountered an error and is currently unable to load your farms.",
					PositiveButtonText = "Retry",
					NegativeButtonText = "Cancel"
				};
			}
		}

		public DialogContent NoFarmsAvailableDialog {
			get {
				return new DialogContent () {
					Title = "No Farms Available",
					Message = "There are currently no farms available for MINDA Pasture.",
					PositiveButtonText = "Why?",
					NegativeButtonText = "Cancel"
				};
			}
		}
	}
}
