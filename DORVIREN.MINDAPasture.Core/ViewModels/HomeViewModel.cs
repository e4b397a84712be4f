/*
 * Holds the state behind a home screen for one selected farm: the current farm, today's farm walk
 * rows, a summary of the most recent walk, and the banner text, dialogs and analytics events that
 * go with them. SelectFarm writes the farm id into the shared settings object and downloads
 * paddocks on a thread-pool thread. It reports the outcome only through PaddocksLoadComplete,
 * after which LoadFarmWalk rebuilds FarmWalk and Summary from the query service.
 * CanContinueYesterdaysFarmWalk decides whether to offer continuing yesterday's walk.
 * ContinueYesterdaysFarmWalk and StartNewFarmWalk both stamp today's date on the farm, so the
 * offer is not made again that day.
 */
using System;
using System.Collections.Generic;
using DORVIREN.MINDASuite.Core;
using DORVIREN.MINDASuite.Core.Services;
using DORVIREN.MINDAPasture.Core.Services;
using System.Threading;
using DORVIREN.MINDASuite.Core.Utilities;
using DORVIREN.MINDAPasture.Core.Events;
using DORVIREN.MINDAPasture.Core.Domain;
using System.Linq;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDAPasture.Core.Domain.Model;

namespace DORVIREN.MINDAPasture.Core.ViewModels
{
    public class HomeViewModel
    {
        IMindaAuthorizationService _mindaAuthorizationService;
        ICredentialsService _credentialsService;
        /// <summary>
        /// Shared settings object that this class both reads and writes: SelectedFarmID is kept in
        /// step with CurrentFarm, and the user id and herd number are attached to every analytics
        /// event.
        /// </summary>
        PastureApplicationSettings _settings;
        RefreshFarmsAndPaddocksService _refreshService;
        UploadPastureCoverEventsService _uploadService;
        IQueryService _queryService;
        IAnalyticsService _analyticsService;
        /// <summary>
        /// Log prefix built from the suite tag, the app tag and the class name, used by every
        /// LogHelper call here.
        /// </summary>
        private readonly string TAG = string.Format("{0} {1} {2}", AppConstants.TAG, PastureAppConstants.TAG, "HomeViewModel");
        /// <summary>
        /// Date of the farm walk being shown; starts as today with the time stripped and is
        /// replaced on each LoadFarmWalk call.
        /// </summary>
        private DateTime _farmWalkDate;
        private bool _summaryVisible;

        /// <summary>
        /// Null means no farm is selected. SelectFarm sets it, and ClearFarm and a failed
        /// PaddocksExistForCurrentFarm check reset it.
        /// </summary>
        public Farm CurrentFarm { get; private set; }
        /// <summary>
        /// Date of the most recent stored walk, set by LoadFarmWalk; until then it holds
        /// DateTime.MinValue, which SummaryTabDateMessage and SummaryIsForToday treat as today.
        /// </summary>
        public DateTime SummaryPaddockDate { get; private set; }
        /// <summary>
        /// Never null: the constructor builds an empty summary so the screen can bind before any
        /// farm is loaded.
        /// </summary>
        public FarmWalkSummaryViewModel Summary { get; private set; }

        public string NavigationTitle
        {
            get
            {
                if (CurrentFarm == null)
                {
                    return "No Farm Selected";
                }
                
                return CurrentFarm.Name;   
            }
        }

        /// <summary>
        /// Only a change from hidden to shown sends the "view_tab" event, so setting true
        /// repeatedly logs once until it is set false again.
        /// </summary>
        public bool SummaryVisible
        {
          get { return _summaryVisible; }
          set
          {
            if (_summaryVisible != value)
            {
              _summaryVisible = value;
              if (_summaryVisible)
                _analyticsService.TrackEvent(AppConstants.TAG, _settings.UserID, _settings.SelectedHerdBPNumber, "view_tab", "summary");
            }
          }
        }

        /// <summary>
        /// Chooses the banner in order of precedence. With the summary shown, a cover being sent
        /// wins, then the unsent count, else empty. With it hidden, sendingCover is ignored, and
        /// the unsent count wins over the walk prompts. Example: summary hidden and 3 unsent gives
        /// "3 unsent pasture covers".
        /// </summary>
        public string GetBannerText(PastureCover sendingCover = null)
        {
            // With no farm selected the query service is not consulted at all.
            if (_settings.SelectedFarmID == null)
                return string.Empty;

            int unsentCovers = _queryService.GetUnsentPastureCoversCount(_settings.SelectedFarmID.Value);
            // The "s" is added only above one, so 1 gives "1 unsent pasture cover"; the string is
            // built even on paths that don't use it.
            string unsent = unsentCovers + " unsent pasture cover" + (unsentCovers > 1 ? "s" : string.Empty);
            if (SummaryVisible)
            {
                if (sendingCover != null)
                {
                    return "Sending pasture cover for paddock " + sendingCover.PaddockName;
                }
                else if (unsentCovers != 0)
                {
                    return unsent;
                }
                return string.Empty;
            }
            if (unsentCovers != 0)
            {
                return unsent;
            }
            else
            {
                // Any paddock in today's walk already holding a cover means the walk is under way,
                // so the wording switches from begin to continue.
                if (FarmWalk.Any(x => x.HasCoverValue))
                {
                    return "Tap on a paddock to continue your farm walk";
                }
                return "Tap on a paddock to begin your farm walk";
            }
        }

        public List<MenuFarm> GetFarmsForMenu()
        {
            return _queryService.GetFarmsForMenu().ToList();
        }

        /// <summary>
        /// Uses the same any-paddock-has-a-cover test as GetBannerText to pick between the resume
        /// and start analytics events.
        /// </summary>
        public void LogPaddockClick()
        {
            if (FarmWalk.Any(x => x.HasCoverValue))
            {
                _analyticsService.TrackEvent(AppConstants.TAG, _settings.UserID, _settings.SelectedHerdBPNumber, "resume_farm_walk", null);
            }
            else
            {
                _analyticsService.TrackEvent(AppConstants.TAG, _settings.UserID, _settings.SelectedHerdBPNumber, "start_farm_walk", null);
            }
        }

        /// <summary>
        /// Today's paddock rows; the methods here replace the whole list rather than changing it in
        /// place.
        /// </summary>
        public List<FarmWalkPaddockViewModel> FarmWalk { get; set; }

        /// <summary>
        /// Clears the selection both in settings and in memory; Summary and SummaryPaddockDate are
        /// left as they were.
        /// </summary>
        public void ClearFarm()
        {
            _settings.SelectedFarmID = null;
            CurrentFarm = null;
            FarmWalk = new List<FarmWalkPaddockViewModel>();
        }

        /// <summary>
        /// Raised from the thread-pool thread that ran the download, so handlers that touch the UI
        /// need to switch threads themselves.
        /// </summary>
        public event EventHandler<PaddocksLoadedEventArgs> PaddocksLoadComplete;

        public HomeViewModel(
            IMindaAuthorizationService mindaAuthorizationService,
            ICredentialsService credentialsService,
            PastureApplicationSettings settings,
            RefreshFarmsAndPaddocksService refreshService,
            IQueryService queryService,
            UploadPastureCoverEventsService uploadService,
            IAnalyticsService analyticsService)
        {
            _mindaAuthorizationService = mindaAuthorizationService;
            _credentialsService = credentialsService;
            _settings = settings;
            _refreshService = refreshService;
            _queryService = queryService;
            _uploadService = uploadService;
            _analyticsService = analyticsService;

            // The walk date and Summary start empty, with a null farm, so every property can be
            // read before any farm is selected.
            _farmWalkDate = DateTime.Now.Date;
            FarmWalk = new List<FarmWalkPaddockViewModel>();
            Summary = new FarmWalkSummaryViewModel(new List<FarmWalkPaddock>(), null, DateTime.Now, settings);
        }

        public void SignIn()
        {
            _mindaAuthorizationService.SignIn();
        }

        /// <summary>
        /// The farm is cleared before signing out so no selection carries over into the next
        /// account's session.
        /// </summary>
        public void SignOut()
        {
            ClearFarm();

            _mindaAuthorizationService.SignOut();
        }

        /// <summary>
        /// True only when the credentials service holds a non-empty username that differs from the
        /// one saved in settings; an empty or null credentials username gives false.
        /// </summary>
        public bool NotAuthenticatedWithSharedAccount
        {
            get
            {
                return !string.IsNullOrEmpty(_credentialsService.Username) && _settings.Username != _credentialsService.Username;
            }
        }

        /// <summary>
        /// MinValue counts as today because nothing has been loaded yet. Example: if today is the
        /// 10th, a summary dated the 9th gives "Yesterday", and one dated the 5th falls through to
        /// GetDifferenceString measured against now.
        /// </summary>
        public string SummaryTabDateMessage
        {
            get
            {
                if (SummaryPaddockDate.Date == DateTime.Now.Date || SummaryPaddockDate.Date == DateTime.MinValue)
                {
                    return "Today";
                }
                else if (SummaryPaddockDate.Date == DateTime.Now.AddDays(-1).Date)
                {
                    return "Yesterday";
                }
                else
                {
                    return SummaryPaddockDate.GetDifferenceString(DateTime.Now);
                }
            }
        }

        /// <summary>
        /// Uses the same today-or-MinValue rule as SummaryTabDateMessage, so the two always agree.
        /// </summary>
        public bool SummaryIsForToday
        {
            get
            {
                return SummaryPaddockDate.Date == DateTime.Now.Date || SummaryPaddockDate.Date == DateTime.MinValue;
            }
        }

        /// <summary>
        /// Also has a side effect: when there is no farm, or the store has no paddocks for it, the
        /// selection is cleared, so a false result leaves nothing selected.
        /// </summary>
        public bool PaddocksExistForCurrentFarm()
        {
            bool result = true;
            
            if (CurrentFarm == null || !_queryService.PaddocksExistForFarm(CurrentFarm.ID))
            {
                ClearFarm();

                result = false;
            }

            return result;
        }

        public bool PaddocksExistForFarm(int farmID)
        {
            return _queryService.PaddocksExistForFarm(farmID);
        }

        /// <summary>
        /// Takes one of two paths. If paddocks are already stored, the farm is selected at once and
        /// refreshed in the background. If not, nothing is selected until a download succeeds and
        /// leaves paddocks in the store. Either way, the result arrives only through
        /// PaddocksLoadComplete.
        /// </summary>
        public void SelectFarm(int farmID)
        {
            LogHelper.Verbose(TAG, "SelectFarm {0}", farmID);
                        
            if (PaddocksExistForFarm(farmID))
            {
                //Load without blocking
                LogHelper.Verbose(TAG, "Paddocks already exist for the currently selected farm.");

                _settings.SelectedFarmID = farmID;
                CurrentFarm = _queryService.GetFarm(farmID);

                // The farm is already selected, so a failed refresh leaves it in place and is
                // reported as (false, true, true); success reports (true, false, true), with the
                // last flag marking a background sync.
                RunOnBackgroundThread(() =>
                    {
                        //Refresh Paddocks in the Background
                        try
                        {
                            _refreshService.DownloadPaddocksSync(farmID);
                            OnPaddocksLoaded(true, false, true);
                            LogHelper.Verbose(TAG, "Downloaded paddocks.");
                        }
                        catch (Exception ex)
                        {
                            LogHelper.Error(TAG, "Error on loading paddocks: " + ex.Message);
                            OnPaddocksLoaded(false, true, true);
                        }
                    });
            }
            else
            {
                LogHelper.Verbose(TAG, "No paddocks exist for the currently selected farm.");

                // Three outcomes, all with backgroundSync false. (true, false, false) means the
                // farm is now selected. (false, false, false) means the download worked but the
                // farm still has no paddocks. (false, true, false) means the download threw.
                RunOnBackgroundThread(() =>
                    {
                        //Refresh Paddocks - blocking because the farm is not ready yet
                        try
                        {
                            _refreshService.DownloadPaddocksSync(farmID);

                            // The store is checked again after downloading, because a download
                            // that succeeds can still bring no paddocks.
                            if (_queryService.PaddocksExistForFarm(farmID))
                            {
                                _settings.SelectedFarmID = farmID;
                                CurrentFarm = _queryService.GetFarm(farmID);

                                OnPaddocksLoaded(true, false, false);
                            }
                            else
                            {
                                OnPaddocksLoaded(false, false, false);
                            }
                        }
                        catch(Exception ex)
                        {
                            LogHelper.Error(TAG, "Error on loading paddocks: {0}",ex);
                            OnPaddocksLoaded(false, true, false);
                        }
                    });
            }
        }

        /// <summary>
        /// Argument order is loaded, error, backgroundSync; nothing happens when there are no
        /// subscribers.
        /// </summary>
        private void OnPaddocksLoaded(bool paddocksLoaded, bool error, bool backgroundSync)
        {
            if (PaddocksLoadComplete != null)
            {
                PaddocksLoadComplete.Invoke(this, new PaddocksLoadedEventArgs(paddocksLoaded, error, backgroundSync));
            }
        }

        /// <summary>
        /// With no farm, both lists are reset to empty and the method returns. Otherwise Summary is
        /// built from the most recent stored walk, whatever its date, while FarmWalk comes from
        /// farmWalkDate. CurrentFarm is then reloaded by the id in settings, which relies on
        /// SelectedFarmID having a value whenever CurrentFarm is set, as SelectFarm ensures by
        /// setting both together.
        /// </summary>
        public void LoadFarmWalk(DateTime farmWalkDate)
        {
            _farmWalkDate = farmWalkDate;

            if (CurrentFarm == null)
            {
                FarmWalk = new List<FarmWalkPaddockViewModel>();
                Summary = new FarmWalkSummaryViewModel(new List<FarmWalkPaddock>(), CurrentFarm, _farmWalkDate, _settings);

                return;
            }

            // Item1 is the date of the most recent walk and Item2 its paddocks.
            Tuple<DateTime, List<FarmWalkPaddock>> summaryData = _queryService.GetMostRecentFarmWalk(CurrentFarm.ID);
            var currentFarmWalk = _queryService.GetFarmWalk(CurrentFarm.ID, _farmWalkDate);
            SummaryPaddockDate = summaryData.Item1;

            Summary = new FarmWalkSummaryViewModel(summaryData.Item2, CurrentFarm, _farmWalkDate, _settings);

            FarmWalk = currentFarmWalk.Select(p => new FarmWalkPaddockViewModel(p)).ToList();
            CurrentFarm = _queryService.GetFarm(_settings.SelectedFarmID.Value);
        }

        /// <summary>
        /// Picking a new column always starts descending; picking the same column again flips the
        /// direction. Example: A descending, then B gives B descending, B again gives B ascending,
        /// and B once more gives B descending.
        /// </summary>
        public void SortSummaryBy(PastureApplicationSettings.SortOrder sort)
        {
            if (_settings.SummarySortOrder != sort)
            {
                _settings.SummarySortOrder = sort;
                _settings.SummarySortDirection = PastureApplicationSettings.SortDirection.Descending;
            }
            else if (_settings.SummarySortDirection == PastureApplicationSettings.SortDirection.Descending)
            {
                _settings.SummarySortDirection = PastureApplicationSettings.SortDirection.Ascending;
            }
            else
            {
                _settings.SummarySortDirection = PastureApplicationSettings.SortDirection.Descending;
            }
        }

        /// <summary>
        /// Every check below must pass for the prompt to show; each failing one returns false
        /// straight away, and the query service is called only after the two farm-date checks pass.
        /// </summary>
        public bool CanContinueYesterdaysFarmWalk()
        {
            if (CurrentFarm == null)
            {
                return false;
            }

            //Today
            DateTime now = DateTime.Now.Date;
            //Yesterday
            DateTime yesterday = DateTime.Now.Date.AddDays(-1);

            //User hasn't already seen this prompt 
            if (CurrentFarm.LastPromptedToContinueFarmWalk.Date == now)
            {
                return false;
            }

            //Yesterday hasn't been continued
            if (CurrentFarm.LastContinuedFarmWalkDate >= yesterday)
            {
                return false;
            }

            //Get PastureCovers from the Farm's Device DB
            var currentFarmWalk = _queryService.GetPastureCovers(CurrentFarm.ID, now);
            var previousFarmWalk = _queryService.GetPastureCovers(CurrentFarm.ID, yesterday);

            //No Data Saved Yesterday
            if (!previousFarmWalk.Any())
            {
                return false;
            }

            //No Data Saved Yesterday with an Actual Value
            if (!previousFarmWalk.Any(x => x.Cover.HasValue))
            {
                return false;
            }

            //Already has data for today
            if (currentFarmWalk.Any())
            {
                return false;
            }

            //If yesterday's FarmWalk has no paddocks in rotation left without a cover, don't show the prompt
            var farmWalk = _queryService.GetFarmWalk(CurrentFarm.ID, yesterday);
            if (farmWalk.Count > 0)
            {
                var paddocksWithoutCover = farmWalk.Count(x => x.InRotation && !x.CurrentPastureCover.HasValue);
                if (paddocksWithoutCover == 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Moves yesterday's covers onto today's date, then stamps the farm as both continued and
        /// prompted today, so CanContinueYesterdaysFarmWalk returns false afterwards. It saves the
        /// farm, calls ForceNext on the upload service and logs a multiday event. With no farm it
        /// does nothing.
        /// </summary>
        public void ContinueYesterdaysFarmWalk()
        {
            if (CurrentFarm == null)
            {
                return;
            }

            var previousFarmWalk = _queryService.GetPastureCovers(CurrentFarm.ID, DateTime.Now.Date.AddDays(-1));
            _queryService.MovePastureCovers(previousFarmWalk, DateTime.Now.Date);

            CurrentFarm.LastContinuedFarmWalkDate = CurrentFarm.LastPromptedToContinueFarmWalk = DateTime.Now.Date;
            _queryService.UpdateFarm(CurrentFarm);

            _uploadService.ForceNext();
            _analyticsService.TrackEvent(AppConstants.TAG, _settings.UserID, _settings.SelectedHerdBPNumber, "multiday_farm_walk", null);
        }

        /// <summary>
        /// Only records that the user was prompted today; yesterday's covers stay on yesterday's
        /// date.
        /// </summary>
        public void StartNewFarmWalk()
        {
            if (CurrentFarm == null)
            {
                return;
            }

            CurrentFarm.LastPromptedToContinueFarmWalk = DateTime.Now.Date;

            _queryService.UpdateFarm(CurrentFarm);
        }


        public string FarmWalkHeading
        {
            get
            {
                return "TODAY'S pasture covers";
            }
        }

        /// <summary>
        /// Each dialog property builds a new DialogContent on every read, so a caller can change
        /// the one it gets without affecting later reads.
        /// </summary>
        public DialogContent SignOutDialog
        {
            get
            {
                return new DialogContent()
                {
                    Title = "Sign Out",
                    Message = "Are you sure you wish to sign out?",
                    PositiveButtonText = "Sign Out",
                    NegativeButtonText = "No"
                };
            }
        }

        public DialogContent NoPaddocksDialog
        {
            get
            {
                return new DialogContent()
                {
                    Title = "Farm Unavailable",
                    Message = "This farm has no paddocks. Please check you have set up paddocks in MINDA Land & Feed.",
                    PositiveButtonText = "OK"
                };
            }
        }

        public DialogContent NoInternetConnectionDialog
        {
            get
            {
                return new DialogContent()
                {
                    Title = "Error",
                    Message = "MINDA Pasture can't connect to the internet to download this farm.",
                    PositiveButtonText = "Retry",
                    NegativeButtonText = "Cancel"
                };
            }
        }

        public DialogContent FarmUnavailableDialog
        {
            get
            {
                return new DialogContent()
                {
                    Title = "Farm Unavailable",
                    Message = "This farm is not currently available.",
                    PositiveButtonText = "OK"
                };
            }
        }

        public DialogContent ContinueYesterdaysFarmWalkDialog
        {
            get
            {
                return new DialogContent()
                {
                    Title = "Continuing Yesterday's Farm Walk?",
                    Message = "Continuing means that yesterday’s recorded pasture covers will be added to today’s values in both the Summary Tab and MINDA Land & Feed. Starting a new Farm Walk today means that you will record a new set of pasture covers and a new feed wedge will be created in MINDA Land & Feed.",
                    PositiveButtonText = "Continue Farm Walk",
                    NegativeButtonText = "Start New Farm Walk"
                };
            }
        }

        public DialogContent MINDAWebErrorLoadingFarmsDialog
        {
            get
            {
                return new DialogContent()
                {
                    Title = "Error",
                    Message = "MINDA on the web has encountered an error and is currently unable to load your farms.",
                    PositiveButtonText = "Retry",
                    NegativeButtonText = "Cancel"
                };
            }
        }

        /// <summary>
        /// Queues the action on the thread pool and returns at once; being virtual, a subclass can
        /// run it another way, such as inline. Both callers catch their own exceptions, because an
        /// exception escaping a thread-pool work item ends the process.
        /// </summary>
        protected virtual void RunOnBackgroundThread(Action action)
        {
            ThreadPool.QueueUserWorkItem((context) => action());
        }

    }
}
