/*
 * Runs the app's launcher home screen. It gates entry on accepted terms and on a stored account
 * that matches the saved username, restores previously open screens, and shows the selected farm's
 * farm walk and summary lists through the shared view model. Sign-in completion drives the next
 * steps: it picks the current farm or opens farm selection, then starts and forces the
 * application's upload and refresh services. Service events drive the sync button animation, row
 * rebinding and an upload notification. Every event handler is kept in a field so OnPause and
 * OnDestroy can remove the same delegate instance, and each dialog is built on first use and then
 * reused.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Accounts;
using Android.Widget;
using Android.Text;
using Android.Views;
using Android.Views.Animations;

using DORVIREN.MINDAPasture.Core.Services;
using DORVIREN.MINDAPasture.Core.ViewModels;
using DORVIREN.MINDAPasture.Core.Events;
using DORVIREN.MINDAPasture.Android.Adapters;
using DORVIREN.MINDASuite.Core.Utilities;
using DORVIREN.MINDASuite.Core.Services;
using DORVIREN.MINDASuite.Core.Android;
using DORVIREN.MINDASuite.Core.Android.Services;
using DORVIREN.MINDASuite.Core.Android.Utilities.Events;
using DORVIREN.MINDASuite.Core.Infrastructure;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDAPasture.Core.Domain;
using DORVIREN.MINDAPasture.Core.Domain.Model;

using Com.Slidingmenu.Lib;
using Com.Slidingmenu.Lib.App;
using DORVIREN.MINDAPasture.Android.Activities;

namespace DORVIREN.MINDAPasture.Android
{
    /// <summary>
    /// Listing Orientation in ConfigurationChanges asks Android to hand orientation changes to the
    /// running activity instead of recreating it, on top of the fixed portrait orientation.
    /// </summary>
    [Activity (Label = "Pasture", 
        MainLauncher = true, 
        Icon = "@drawable/launcher_icon", 
        Theme = "@style/Theme.Splash", 
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges =ConfigChanges.Orientation)]			
    public class HomeActivity : SlidingActivity
    {
        #region Properties

        #region Core Services and View Models
        /// <summary>
        /// These properties are filled by IoC.BuildUp at the start of OnCreate and are null before
        /// then, so no code that reads them may run earlier, including the constructor.
        /// </summary>
        public HomeViewModel ViewModel { get; set; }
        public AccountManagerHelper AccountManagerHelper { get; set; }
        public PastureApplicationSettings Settings { get; set; }
        public AuthTokenType TokenType { get; set; }
        public ICredentialsService Creds { get; set; }
        public IMindaAuthorizationService Auth { get; set; }
        public IQueryService Query { get; set; }
        /// <summary>
        /// Reset to today's date on every OnResume; Bind loads the farm walk for this date, so a
        /// screen resumed after midnight shows the new day.
        /// </summary>
        public DateTime FarmWalkDate { get; set; }
        #endregion
        #region Android Helper Services
        /// <summary>
        /// Holds the saved task (its date and activity stack) that RestoreState replays;
        /// CheckAccount and SignOut clear it.
        /// </summary>
        public ApplicationStateService State { get; set; }
        #endregion

        public ICredentialsService CredentialsService { get; set; }

        #endregion

        #region Members

        /// <summary>
        /// Log tag made of the suite tag, the pasture tag and the class name, separated by spaces.
        /// </summary>
        private readonly string TAG = string.Format("{0} {1} {2}", AppConstants.TAG, PastureAppConstants.TAG, "HomeActivity");

        /// <summary>
        /// Delegates are stored so that the exact instance added can later be removed with -=; a
        /// new delegate built from the same method or lambda at removal time would not detach
        /// anonymous handlers.
        /// </summary>
        private EventHandler<PaddocksLoadedEventArgs> _paddocksLoadedEventHandler;
        private EventHandler<SignInCompletedEventArgs> _signInEventHandler;
        private Action _refreshStartHandler, _refreshFailHandler, _refreshSuccessHandler, _refreshSuspendedHandler, _uploadSuspendedHandler;
        private Action<PastureCover> _uploadStartHandler, _uploadSuccessHandler;
        private Action<PastureCover, string> _uploadFailHandler;
        private Action<int> _uploadsCompletedHandler;

        /// <summary>
        /// _promptForTC starts true so the first OnResume passes its gate even with no account, and
        /// is cleared on that pass. _promptForAccount is set back to true after sign-out, a failed
        /// sign-in and a switch to farm selection, so the next resume is let through again.
        /// </summary>
        private bool _promptForTC = true;
        private bool _promptForAccount = true;

        // forces the sync error messages to be displayed if a sync fails
        private bool _manualSync = false;
        
        // List adapters
        private FarmWalkListAdapter farmWalkAdapter;
        /// <summary>
        /// The two list adapters are created once in Initialise and later only notified, while the
        /// menu adapter is rebuilt on every BindMenuFarms.
        /// </summary>
        private FarmSummaryListAdapter summaryListAdapter;
        private MenuFarmListAdapter menuFarmListAdapter;
        
        /// <summary>
        /// Loaded on the first AnimateSync and reused for every later sync.
        /// </summary>
        private Animation rotateAboutCenterAnimation;
        
        // Dialogs
        private AlertDialog _continueFarmWalkDialog;
        /// <summary>
        /// Each dialog stays null until its matching property is first read, then that one instance
        /// is shown again each time.
        /// </summary>
        private AlertDialog _signOutConfirmation;
        private AlertDialog _noPaddocksDialog;
        private AlertDialog _farmUnavailableDialog;
        private AlertDialog _noInternetConnectionDialog;
        private AlertDialog _mindaWebServiceError;

        #endregion

        #region Private Properties

        /// <summary>
        /// The application object owns the refresh and upload services, the connectivity state and
        /// the InBackground flag that this activity reads and sets.
        /// </summary>
        protected PastureApplication PastureApplication
        {
            get { return (PastureApplication)Application; }
        }

        #endregion

        /// <summary>
        /// Only builds the handler delegates for instance methods here; subscribing waits until
        /// OnCreate, after dependencies are injected.
        /// </summary>
        public HomeActivity() : base()
        {
            _paddocksLoadedEventHandler = new EventHandler<PaddocksLoadedEventArgs>(PaddocksLoaded);
            _signInEventHandler = new EventHandler<SignInCompletedEventArgs>(AccountManagerHelper_SignInCompleted);
        }

        public override void OnCreate(Bundle bundle)
        {
            // Must come first: every step below uses properties that this call fills in.
            IoC.BuildUp(this);

            // Marks the start as coming from the background so the first OnResume asks for an auth
            // token when connected and offers to continue yesterday's farm walk.
            PastureApplication.InBackground = true;

			// keep this here as CheckAccount can only be called OnResume - that's a different story altogether!
            _accountManager = AccountManager.Get(this);

            LogHelper.Info(TAG, "OnCreate");

            base.OnCreate(bundle);
            
            // ensure that after a login, if there is a reset back to this view
            AccountManagerHelper.ResetActivity = typeof(HomeActivity);
            
            // An intent carrying a true "Finish" extra closes the activity at once, before any
            // layout is set or any event is subscribed.
            if (Intent.Extras != null && Intent.Extras.Get("Finish") != null && Intent.Extras.GetBoolean("Finish"))
            {
                LogHelper.Verbose(TAG, "Got Finish call");                
                Finish();
                return;
            }

            // Home is the main content, and FarmsMenu is the sliding menu revealed behind it.
            SetContentView(Resource.Layout.Home);            

            SetBehindContentView(Resource.Layout.FarmsMenu);

            LogHelper.Info(TAG, "Subscribing to paddocks loaded completed event");
            // Removed again in OnDestroy using the same stored delegate.
            ViewModel.PaddocksLoadComplete	+= _paddocksLoadedEventHandler;
                        
            LogHelper.Info(TAG, "Subscribing to sign in completed event");

            LogHelper.Verbose(TAG, "Prompt for account from check account - on create");
            
            // Service handlers are attached before Initialise so that a sync started from the
            // button is already observed.
            RegisterServiceEvents();
            
            // CheckAccount runs here as well as in OnResume, so a mismatched account is signed out
            // before the first bind.
            CheckAccount();
                        
            // Needs the content views set above, because it looks up buttons and lists by id.
            Initialise();
        }
        
        /// <summary>
        /// Detaches every handler added in OnCreate, RegisterServiceEvents and OnResume, then
        /// suspends both services so they no longer call into this activity.
        /// </summary>
        protected override void OnDestroy()
        {
            LogHelper.Info(TAG, "On Destroy");
            
            LogHelper.Info(TAG, "Desubscribing to paddocks loaded completed event");
            ViewModel.PaddocksLoadComplete -= _paddocksLoadedEventHandler;
            LogHelper.Info(TAG, "Desubscribing to sign in completed event");
            AccountManagerHelper.SignInCompleted -= _signInEventHandler;
            LogHelper.Info(TAG, "Desubscribing to service events");
            PastureApplication.RefreshService.RefreshStart -= _refreshStartHandler;
            PastureApplication.RefreshService.RefreshFail -= _refreshFailHandler;
            PastureApplication.RefreshService.RefreshSuccess -= _refreshSuccessHandler;
            PastureApplication.RefreshService.Suspended -= _refreshSuspendedHandler;
            PastureApplication.UploadService.UploadStart -= _uploadStartHandler;
            PastureApplication.UploadService.UploadsCompleted -= _uploadsCompletedHandler;
            PastureApplication.UploadService.UploadSuccess -= _uploadSuccessHandler;
            PastureApplication.UploadService.UploadFail -= _uploadFailHandler;
            PastureApplication.UploadService.Suspended -= _uploadSuspendedHandler;

            PastureApplication.RefreshService.Suspend();
            PastureApplication.UploadService.Suspend();

            base.OnDestroy();
        }

        /// <summary>
        /// Called only once sign-in has completed with a farm selected.
        /// </summary>
        private void StartServices()
        {            
            PastureApplication.RefreshService.Start();
            PastureApplication.UploadService.Start();
        }

        /// <summary>
        /// Used when leaving for paddock entry while no sync is running.
        /// </summary>
        private void SuspendServices()
        {
            PastureApplication.RefreshService.Suspend();
            PastureApplication.UploadService.Suspend();
        }

		/// <summary>
		/// Each handler is assigned to its field inside the += expression, so the same instance can
		/// be removed in OnDestroy. A sync follows this chain: upload start keeps the animation
		/// running, completed uploads may force a refresh, and refresh success, failure or a
		/// suspension of either service stops the animation.
		/// </summary>
		protected void RegisterServiceEvents()
		{	
			PastureApplication.RefreshService.RefreshStart += _refreshStartHandler = delegate {
				AnimateSync();
			};
			
			PastureApplication.RefreshService.RefreshFail += _refreshFailHandler = delegate {
				FinishSyncOnError();
			};

			// Stops the animation and rebinds so the data fetched by the refresh appears.
			PastureApplication.RefreshService.RefreshSuccess += _refreshSuccessHandler = delegate {				
				FinishSync();
				
				// refresh the view model
				Bind();			
			};
			
			// Rebinds the row of the cover being uploaded so its status shows, and restarts the
			// animation if the button is not already in its syncing state.
			PastureApplication.UploadService.UploadStart += _uploadStartHandler = delegate(PastureCover pasturecover) 
			{	
				LogHelper.Info(TAG, "UploadStart triggered, binding list adaptor");
				BindRow(pasturecover);
				// keep the sync animation when we're done with the uploads				
				AnimateSync();				
			};
			
			// Zero uploads on a manual sync forces a refresh, whose success or failure later ends
			// the animation; on an automatic sync it ends the animation at once. Both then rebind.
			// Any uploads force a refresh and post a notification; 1 reads "1 pasture cover
			// uploaded" and 3 reads "3 pasture covers uploaded".
			PastureApplication.UploadService.UploadsCompleted += _uploadsCompletedHandler = delegate(int numberUploaded) 
			{	
				if (numberUploaded == 0)
				{					
					if (_manualSync)
					{
						// force a refresh						
						PastureApplication.RefreshService.ForceNext();
					}
					else
					{
						FinishSync();
					}
					
					// refresh the home screen with the latest values in the database
					Bind();
				}
				else
				{					
					// Forces a refresh after uploading so the screen picks up server data that
					// reflects the new covers.
					PastureApplication.RefreshService.ForceNext();
					
					string message;
					
					if (numberUploaded == 1)
					{
						message = string.Format("{0} pasture cover uploaded", numberUploaded);
					}
					else 
					{
						message = string.Format("{0} pasture covers uploaded", numberUploaded);
					}

					// build out a notication message and send it
					global::Android.Support.V4.App.NotificationCompat.Builder notification = new global::Android.Support.V4.App.NotificationCompat.Builder(this)
						.SetContentTitle("MINDA Pasture")
						.SetSmallIcon(Resource.Drawable.minda_logo)
						.SetAutoCancel(true)
						.SetContentIntent( PendingIntent.GetActivity(this, 0, new Intent(this, typeof(HomeActivity)),0) )
						.SetContentText(message);
					
					// The fixed notification id means each new upload notice replaces any earlier
					// one still in the status bar.
					NotificationManager myNotificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
					myNotificationManager.Notify(25689, notification.Build());
				}
				
			};

			// Success and failure both only re-read the row, because BindRow reloads the record
			// and its stored status or error.
			PastureApplication.UploadService.UploadSuccess += _uploadSuccessHandler = delegate(PastureCover pasturecover) 
			{	
				LogHelper.Info(TAG, "UploadSuccess triggered, binding list adaptor");
				BindRow(pasturecover);
			};

			PastureApplication.UploadService.UploadFail += _uploadFailHandler = delegate(PastureCover pasturecover, string message) 
			{
				LogHelper.Info(TAG, "UploadFail triggered, binding list adaptor");
				BindRow(pasturecover);
			};

			// A suspension of either service is handled like a failed refresh: the error dialog
			// appears only for a manual sync, and the button is restored.
			PastureApplication.RefreshService.Suspended += _refreshSuspendedHandler = delegate {
				FinishSyncOnError();
			};


			PastureApplication.UploadService.Suspended += _uploadSuspendedHandler = delegate {
				FinishSyncOnError();
			};
		}

        /// <summary>
        /// Shows the progress overlay first, then lets the resume through if any of these holds:
        /// the first pass (_promptForTC), terms accepted while an account prompt is pending, or an
        /// existing account. Otherwise the activity finishes; for example, after terms were
        /// accepted, if no account exists and _promptForAccount is false.
        /// </summary>
        protected override void OnResume()
        {
            RunOnUiThread(() =>
            {
                FindViewById<View>(Resource.Id.AuthProgressView).Visibility = ViewStates.Visible;
            });

            base.OnResume();

            // Taking only the date part keeps Bind loading a whole day's walk.
            FarmWalkDate = DateTime.Now.Date;
            
            if (!IsFinishing
                && ((_promptForAccount && Settings.AcceptedTermsAndConditions) || _promptForTC || AccountManagerHelper.GetAccount() != null))
            {
                LogHelper.Verbose(TAG, "Not finishing {0}", !IsFinishing);                
                LogHelper.Verbose(TAG, "Accepted terms and prompt for account {0}", _promptForAccount && Settings.AcceptedTermsAndConditions);
                LogHelper.Verbose(TAG, "Prompt for terms {0}", _promptForTC);
                LogHelper.Verbose(TAG, "Account is not null {0}", AccountManagerHelper.GetAccount() != null);
                
                // Only the very first resume may pass without an account or a pending prompt.
                _promptForTC = false;
                
                CheckAccount();
                
                // Removing before adding keeps exactly one subscription across repeated resumes;
                // OnPause removes it again.
                AccountManagerHelper.SignInCompleted -= _signInEventHandler;
                AccountManagerHelper.SignInCompleted += _signInEventHandler;                
                               
                // Until terms are accepted, nothing else runs: the terms screen opens and account
                // handling waits for a later resume.
                if (!Settings.AcceptedTermsAndConditions)
                {
                    StartActivity(typeof(TermsAndConditionsActivity));
                }
                else
                {
                    // not coming from Android.App.Account stuff
                    _promptForAccount = false;
                
                    // Order matters: earlier screens are restored first, then sign-in is checked,
                    // which selects the farm and starts services.
                    RestoreState();

                    CheckAccountManager();
                    
                    // The offer to continue yesterday's walk appears only when returning from the
                    // background or on first start, not when coming back from another screen of
                    // the app.
                    if (PastureApplication.InBackground)
                    {
                        CheckForResumeFarmWalk();
                    }
                }

                // Cleared after the checks above have read it; OnPause sets it again.
                PastureApplication.InBackground = false;
            }
            else
            {
                Finish();
            }
        }
		
		#region Account Incomplete Handling
		private AccountManager _accountManager;
		#endregion

        /// <summary>
        /// Detaches the sign-in handler so a sign-in finishing while this screen is paused does not
        /// drive farm selection or start services from here.
        /// </summary>
        protected override void OnPause()
        {
            LogHelper.Info(TAG, "On Pause");
			
            AccountManagerHelper.SignInCompleted -= _signInEventHandler;

            PastureApplication.InBackground = true;

            base.OnPause();
        }

        /// <summary>
        /// Write-only, and it posts the label update to the UI thread, so callers on any thread may
        /// set it.
        /// </summary>
        private string Title 
        {   
            set 
            {
                RunOnUiThread(() =>
                {
                    LogHelper.Verbose(TAG, "Setting title to {0}", value);
                    FindViewById<TextView>(Resource.Id.HomeHeaderLabel).Text = value;
                });
            }
        }
	
	#region Synchronization
	    /// <summary>
	    /// A sync always begins with the upload service; the UploadsCompleted handler then decides
	    /// whether a refresh follows. When offline, it shows a dialog whose button retries this
	    /// method.
	    /// </summary>
	    void StartSync()
        {
	        if (PastureApplication.IsConnected)
	        {
				AnimateSync();
                PastureApplication.UploadService.ForceNext();
	        }
	        else
	        {	            
	            RunOnUiThread(() =>
	            {
	                SyncFailNoInternetConnectionDialog.Show();
	            });
	        }
        }
		
		/// <summary>
		/// A disabled sync button is what marks a sync as running, so a second call returns early
		/// instead of restarting the rotation.
		/// </summary>
		private void AnimateSync()
		{
            var syncButton = FindViewById<Button>(Resource.Id.HomeSyncButton);
            if (!syncButton.Enabled) {
                return;
            }
            syncButton.ClearAnimation();
			
			// Loaded once and kept, because every sync reuses the same rotation.
			if (rotateAboutCenterAnimation == null) {
				rotateAboutCenterAnimation = AnimationUtils.LoadAnimation(this, Resource.Drawable.sync_rotating);
			}

			RunOnUiThread (() =>
			{
				syncButton.Clickable = false;
			    syncButton.StartAnimation(rotateAboutCenterAnimation);
			    syncButton.Background.SetAlpha(100);
				syncButton.Enabled = false;
			});
		}
		
		/// <summary>
		/// Clears the manual flag and undoes AnimateSync: alpha 100 dims the button during sync and
		/// 255 restores it to full opacity.
		/// </summary>
		private void FinishSync()
		{
            var syncButton = FindViewById<Button>(Resource.Id.HomeSyncButton);
            _manualSync = false;

			RunOnUiThread (() => 
			{   			    
				syncButton.ClearAnimation();
				syncButton.Enabled = true;
			    syncButton.Background.SetAlpha(255);
				syncButton.Clickable = true;
			});
		}
		
		/// <summary>
		/// Automatic syncs fail silently; the error dialog appears only when the user pressed sync.
		/// FinishSync then clears the manual flag.
		/// </summary>
		private void FinishSyncOnError ()
		{
			RunOnUiThread (() =>
			{			    
			    if (_manualSync)
			    {
					SyncFailMINDAWebErrorLoadingFarmsDialog.Show();
			    }
			    
				FinishSync();
			});
		}
    #endregion		

        private void Initialise()
        {
            var syncButton = FindViewById<Button>(Resource.Id.HomeSyncButton);
			syncButton.Click += delegate(object sender, EventArgs args)
			{		
                // Set before StartSync so the completion and failure handlers treat this sync as
                // manual.
                _manualSync = true;
				StartSync();
			};

            var expandMenuButton = FindViewById<Button>(Resource.Id.HomeExpandMenuButton);
            expandMenuButton.Click += (object sender, EventArgs e) =>
            {
                Toggle();
            };
            
            // Reads the version name from the installed package info.
            FindViewById<TextView>(Resource.Id.HomeVersionText).Text =
                "MINDA Pasture v" + Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionName;

            // Each heading sets its sort key on the view model, and Bind redraws the lists and the
            // sort arrows.
            FindViewById<LinearLayout>(Resource.Id.SortTimeHeading).Click += (object sender, EventArgs e) =>
            {
                ViewModel.SortSummaryBy(PastureApplicationSettings.SortOrder.Time);
                Bind();
            };
            
            FindViewById<LinearLayout>(Resource.Id.SortPaddockHeading).Click += (object sender, EventArgs e) =>
            {
                ViewModel.SortSummaryBy(PastureApplicationSettings.SortOrder.Name);
                Bind();
            };
            
            FindViewById<LinearLayout>(Resource.Id.SortHaHeading).Click += (object sender, EventArgs e) =>
            {
                ViewModel.SortSummaryBy(PastureApplicationSettings.SortOrder.Area);
                Bind();
            };
            
            // Bolds the heading up to its first space: "Monday walk" becomes "<b>Monday</b> walk".
            // The heading needs a space, since IndexOf gives -1 without one and Insert rejects
            // that index.
            FindViewById<TextView>(Resource.Id.DayTitleLabel).SetText(Html.FromHtml("<b>" + ViewModel.FarmWalkHeading.Insert(ViewModel.FarmWalkHeading.IndexOf(" "), "</b>")), TextView.BufferType.Spannable);
            
            // Leaves 20% of the display width of the home screen in view while the menu is open;
            // on a 1080-pixel wide display that is 216 pixels.
            SlidingMenu.BehindOffset = (int)(Window.WindowManager.DefaultDisplay.Width * 0.2);

            SlidingMenu.FindViewById<TextView>(Resource.Id.SignOutMenu).Click += (object sender, EventArgs e) =>
            {
                RunOnUiThread(() =>
                {
                    SignOutConfirmation.Show();
                });
            };
            
            // List wiring and adapter creation run on the UI thread; both lists open the same
            // paddock screen on click.
            RunOnUiThread(() =>
            {
                FindViewById<View>(Resource.Id.AuthProgressView).Visibility = ViewStates.Visible;
                
                var radioButton = FindViewById<RadioButton>(Resource.Id.SummaryRadioButton);
                radioButton.CheckedChange += HomeActivity_CheckedChange;
                
                var menuFarmListView = SlidingMenu.FindViewById<ListView>(Resource.Id.FarmMenuListView);
                menuFarmListView.ChoiceMode = ChoiceMode.Single;
                menuFarmListView.ItemClick += FarmMenuItem_Click;

                var farmWalkListView = FindViewById<ListView>(Resource.Id.PaddocksListView);
                farmWalkListView.ChoiceMode = ChoiceMode.Single;
                farmWalkListView.ItemClick += paddockListItem_Click;

                // Both adapters read from the same view model, so Bind and BindPaddocks only need
                // to notify them after the view model reloads.
                farmWalkAdapter = new FarmWalkListAdapter(this, ViewModel);            
                farmWalkListView.Adapter = farmWalkAdapter;

                var summaryListView = FindViewById<ListView>(Resource.Id.SummaryListView);             
                summaryListView.ChoiceMode = ChoiceMode.Single;
                summaryListView.ItemClick += paddockListItem_Click;
                
                summaryListAdapter = new FarmSummaryListAdapter(this, ViewModel);
                summaryListView.Adapter = summaryListAdapter;
                
                // Seeds SummaryVisible from the radio state, since BindRow skips its work while
                // the summary is showing.
                ViewModel.SummaryVisible = FindViewById<RadioButton>(Resource.Id.SummaryRadioButton).Checked;
            });
        }
        
        /// <summary>
        /// Stores the tab choice in the view model first, then swaps the title bars. Using
        /// Invisible rather than Gone keeps each bar's space in the layout. Both heading texts are
        /// rebuilt because their contents may have changed.
        /// </summary>
        private void HomeActivity_CheckedChange (object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            ViewModel.SummaryVisible = radioButton.Checked;

            RunOnUiThread(() =>
            {
                if (! radioButton.Checked)
                {
                    FindViewById<LinearLayout>(Resource.Id.DayTitleBar).Visibility = ViewStates.Visible; 
                    FindViewById<LinearLayout>(Resource.Id.SummaryTitlebar).Visibility = ViewStates.Invisible;
                    FindViewById<TextView>(Resource.Id.DayTitleLabel).SetText(Html.FromHtml("<b>" + ViewModel.FarmWalkHeading.Insert(ViewModel.FarmWalkHeading.IndexOf(" "), "</b>")), TextView.BufferType.Spannable);
                }
                else
                {
                    FindViewById<LinearLayout>(Resource.Id.DayTitleBar).Visibility = ViewStates.Invisible;
                    FindViewById<LinearLayout>(Resource.Id.SummaryTitlebar).Visibility = ViewStates.Visible;
                    FindViewById<RadioButton>(Resource.Id.SummaryRadioButton).SetText (Html.FromHtml("Summary<br/><small><small>(" + ViewModel.SummaryTabDateMessage+ ")</small></small>"), TextView.BufferType.Spannable);
                }
            });
        }
        
        /// <summary>
        /// Restores the state if the activity has been restarted.
        /// The restarts should only happen for the same day so no need to worry about that.
        /// </summary>
        private void RestoreState ()
        {
            // Replays the saved activity stack only when it was saved today, starting each screen
            // in order with an "IsRestore" extra plus its saved key-value data. Each screen's
            // class is looked up by full name in this assembly.
            LogHelper.Info(TAG, "Activity stack count: " + State.Task.ActivityStack.Count);
            Assembly asm = Assembly.GetAssembly(typeof(HomeActivity));

            if (State.Task.DateTime.Date == DateTime.Now.Date)
            {
                foreach (var activity in State.Task.ActivityStack)
                {
                    LogHelper.Info(TAG, "Creating intent for " + activity.ClassFullName);
                    var intent = new Intent(ApplicationContext, asm.GetType(activity.ClassFullName));
                    intent.PutExtra("IsRestore", true);
                    foreach (var kvp in activity.Data)
                    {
                        intent.PutExtra(kvp.Key, kvp.Value);
                    }
                                    
                    StartActivity(intent);
                }
            }
        }
        
        /// <summary>
        /// Checks the account. Should only be called from OnResume
        /// </summary>        
        private void CheckAccount()
        {
            // if there is an account and this account is not the same as the current user signed in then sign user out.            
            var account = AccountManagerHelper.GetAccountName();
            // Passes only for a non-blank account name equal to the saved username under
            // case-sensitive comparison; no account at all also signs out and clears saved state.
            if (!string.IsNullOrWhiteSpace(account) && string.Equals(account, Settings.Username))
            {
                // all good
            }
            else
            {
                ViewModel.SignOut();              
                State.Clear();
            }
        }

        /// <summary>
        /// Re-reads the paddock record so we get the status/error message in the UI.
        /// </summary>
        private void BindRow(PastureCover pastureCover)
        {
            // Leaves the calling thread at once and posts the work to the UI thread. A null cover
            // or a visible summary means nothing is done.
            ThreadPool.QueueUserWorkItem(context =>
            {
                // check if a reload is needed                
                if (pastureCover == null || ViewModel.SummaryVisible)
                {
                    return;
                }

				// since the farm walk is ordered consistently, assume that the list component has been partially created and update the farm walk before finding the item.
                RunOnUiThread(() => {
                // Reloads the walk for the current date and pushes it into the adapter before
                // searching, so the row index matches the list.
                this.ViewModel.LoadFarmWalk(DateTime.Now);
                this.farmWalkAdapter.Paddocks = this.ViewModel.FarmWalk;                
                this.farmWalkAdapter.NotifyDataSetChanged();

                for (int i = 0; i < ViewModel.FarmWalk.Count; i++)
                {
                    if (ViewModel.FarmWalk[i].ID == pastureCover.PaddockId)
                    {
						var farmWalkList = this.FindViewById<ListView>(Resource.Id.PaddocksListView);
						// Child views exist only for visible rows, so the index is offset by the
						// first visible position: paddock 7 with row 5 first on screen is child 2.
						// Off-screen rows give null and are left to bind when scrolled in.
						var view = farmWalkList.GetChildAt(i - farmWalkList.FirstVisiblePosition);

						if (view != null) farmWalkAdapter.GetView(i, view, farmWalkList);

                        break;
                    }
                }
                });
            });
        }
        
        /// <summary>
        /// Does nothing until a farm is selected; BindMenuFarms relies on this check to read
        /// SelectedFarmID.Value.
        /// </summary>
        private void Bind()
        {
            if (Settings.SelectedFarmID == null)
            {
                return;
            }
            
            RunOnUiThread(() =>
            {
                // Reloads the farm walk for FarmWalkDate before the adapters are notified, so the
                // lists show the new data.
                ViewModel.LoadFarmWalk(FarmWalkDate);
                BindPaddocks();
                BindMenuFarms();

                FindViewById<TextView>(Resource.Id.HomeHeaderLabel).Text = ViewModel.NavigationTitle;
                FindViewById<TextView>(Resource.Id.SignOutUserName).Text = Settings.UserDisplayName;
                FindViewById<TextView>(Resource.Id.TabHelperText).Text = ViewModel.GetBannerText();
            });
        }
        
        private void BindPaddocks()
        {
            farmWalkAdapter.NotifyDataSetChanged();
            summaryListAdapter.NotifyDataSetChanged();
            
            // Exactly one of the six arrows is shown, the one matching the current order and
            // direction; for example Area with Desc shows only the descending hectare arrow.
            FindViewById<ImageView>(Resource.Id.ImageSortPaddockAsc).Visibility = 
                Settings.SummarySortOrder == PastureApplicationSettings.SortOrder.Name && 
                    Settings.SummarySortDirection == PastureApplicationSettings.SortDirection.Asc ? ViewStates.Visible : ViewStates.Gone;
            
            FindViewById<ImageView>(Resource.Id.ImageSortPaddockDesc).Visibility = 
                Settings.SummarySortOrder == PastureApplicationSettings.SortOrder.Name && 
                    Settings.SummarySortDirection == PastureApplicationSettings.SortDirection.Desc ? ViewStates.Visible : ViewStates.Gone;
            
            FindViewById<ImageView>(Resource.Id.ImageSortHaAsc).Visibility = 
                Settings.SummarySortOrder == PastureApplicationSettings.SortOrder.Area &&
                    Settings.SummarySortDirection == PastureApplicationSettings.SortDirection.Asc ? ViewStates.Visible : ViewStates.Gone;
            
            FindViewById<ImageView>(Resource.Id.ImageSortHaDesc).Visibility = 
                Settings.SummarySortOrder == PastureApplicationSettings.SortOrder.Area && 
                    Settings.SummarySortDirection == PastureApplicationSettings.SortDirection.Desc ? ViewStates.Visible : ViewStates.Gone;
            
            FindViewById<ImageView>(Resource.Id.ImageSortTimeAsc).Visibility = 
                Settings.SummarySortOrder == PastureApplicationSettings.SortOrder.Time &&
                    Settings.SummarySortDirection == PastureApplicationSettings.SortDirection.Asc ? ViewStates.Visible : ViewStates.Gone;
            
            FindViewById<ImageView>(Resource.Id.ImageSortTimeDesc).Visibility = 
                Settings.SummarySortOrder == PastureApplicationSettings.SortOrder.Time && 
                    Settings.SummarySortDirection == PastureApplicationSettings.SortDirection.Desc ? ViewStates.Visible : ViewStates.Gone;

            FindViewById<TextView>(Resource.Id.AveragePastureCover).Text = ViewModel.Summary.AveragePastureCoverDisplay;
            FindViewById<TextView>(Resource.Id.PrePostGrazingSummary).Text = ViewModel.Summary.PrePostGrazingDisplay;

            FindViewById<RadioButton>(Resource.Id.SummaryRadioButton).SetText (Html.FromHtml("Summary<br/><small><small>(" + ViewModel.SummaryTabDateMessage+ ")</small></small>"), TextView.BufferType.Spannable);
        }
        
        private void BindMenuFarms()
        {
            LogHelper.Info(TAG, "Binding menu farms");
            
            var menuFarmListView = SlidingMenu.FindViewById<ListView>(Resource.Id.FarmMenuListView);

            var farms = ViewModel.GetFarmsForMenu();

            LogHelper.Info(TAG, "Populating list adapter");
            // Rebuilt on each bind with the selected farm id, so the highlighted entry follows the
            // current selection.
            menuFarmListAdapter = new MenuFarmListAdapter(this, farms, Settings.SelectedFarmID.Value);
            
            menuFarmListView.Adapter = menuFarmListAdapter;
            menuFarmListView.Invalidate();
            menuFarmListView.InvalidateViews();
        }

            
        /// <summary>
        /// Clears the view model first so the title shows the signed-out state. It then removes the
        /// stored account and saved screens, and re-arms the account prompt so the next OnResume
        /// passes its gate.
        /// </summary>
        private void SignOut()
        {
            ViewModel.SignOut();
            Title = ViewModel.NavigationTitle;

            Toggle(); // so you can see the username
            
            AccountManagerHelper.DeleteAccount(this, TokenType);
            State.Clear();

            _promptForAccount = true;
        }
        
        /// <summary>
        /// Checks the account manager state which will then launch an underlying GetAuthToken service which will 
        /// prompt for a sign in if necessary.
        /// </summary>
        private void CheckAccountManager()
        {
            // Read as (connected and back from background) or no account. With no account, the
            // "Signing in..." overlay is shown before the token request; when connected after the
            // background, the token request runs without the overlay. Otherwise the stored account
            // is used and the completion handler is called directly.
            if (PastureApplication.IsConnected && PastureApplication.InBackground || AccountManagerHelper.GetAccount() == null)
            {
                LogHelper.Info(TAG, "Setting up sign in");

                if (AccountManagerHelper.GetAccount() == null)
                {
                    RunOnUiThread(() =>
                    {                  
                        var overlayView = FindViewById<View>(Resource.Id.AuthProgressView);
                        overlayView.FindViewById<TextView>(Resource.Id.OverlayTitle).Text = "Signing in...";
                        overlayView.Visibility = ViewStates.Visible;
                    });
                }
                
                AccountManagerHelper.GetAuthToken(this, TokenType, true, true);
            }
            else
            {
                // we already have the account and will be using it, so manually fire off this event to indicate its the information we
                // have is fine            
                AccountManagerHelper_SignInCompleted(this, new SignInCompletedEventArgs(false, false, AccountManagerHelper.GetAccount() != null));
            }
        }
        
        /// <summary>
        /// Farms marked not enabled ignore clicks. A farm with no local paddocks cannot be opened
        /// offline, so a dialog offers to retry this same click. Otherwise the menu closes and the
        /// farm changes only if it differs from the current one.
        /// </summary>
        private void FarmMenuItem_Click (object sender, AdapterView.ItemClickEventArgs e)
        {
            var menuFarmListView = SlidingMenu.FindViewById<ListView>(Resource.Id.FarmMenuListView);
            
            var menuFarm = ((MenuFarmListAdapter)menuFarmListView.Adapter)[e.Position];

            if (!menuFarm.IsEnabled)
            {
                return;
            }
            
            if (!ViewModel.PaddocksExistForFarm(menuFarm.ID) && !PastureApplication.ConnectivityService.IsConnected)
            {                
                var builder = ViewModel.NoInternetConnectionDialog.GetBuilder(
                    this,
                    (s, args) => FarmMenuItem_Click(sender, e)
                );
                
                var dialog = builder.Create();
                
                RunOnUiThread(() =>
                {
                    dialog.Show();
                });
                
                return;
            }
            
            // close the menu
            Toggle();
            
            if (ViewModel.CurrentFarm == null || ViewModel.CurrentFarm.ID != menuFarm.ID)
            {
                SetCurrentFarm(menuFarm.ID);
            }
        }
        
        /// <summary>
        /// Logs the click, then suspends the services only when the sync button is enabled, meaning
        /// no sync is running, so a sync in progress is left to finish. The list's item id for the
        /// clicked row is passed on as the paddock id, in string form.
        /// </summary>
        private void paddockListItem_Click (object sender, AdapterView.ItemClickEventArgs e)
        {
            ViewModel.LogPaddockClick();

            if (FindViewById<Button>(Resource.Id.HomeSyncButton).Enabled)
            {
				// stop service before moving off this page - if user does not hit back, they won't be back on this page.
				// if they hit back, exit the app and go back in - the home screen will start for the first time, and hence restart the service
				SuspendServices();
            }
            
            var paddockID = (sender as ListView).Adapter.GetItemId(e.Position);
            
            var intent = new Intent(this, typeof(EnterPastureCoverActivity));            
            intent.PutExtra(PastureAppConstants.PADDOCK_ID, paddockID.ToString());
            
            StartActivity(intent);
        }
        
        /// <summary>
        /// Shows the loaded data and hides the overlay once a farm is current. Error and empty-farm
        /// dialogs appear only for loads that were not background syncs, with errors taking
        /// precedence over an empty result.
        /// </summary>
        private void PaddocksLoaded (object sender, PaddocksLoadedEventArgs e)
        {
            RunOnUiThread(() =>
            {
                LogHelper.Verbose(TAG, "Paddocks have been loaded");
                
                if (ViewModel.CurrentFarm != null)
                {
                    Bind(); // show what we have                    
                    FindViewById<View>(Resource.Id.AuthProgressView).Visibility = ViewStates.Gone;
                }
                
                if (!e.BackgroundSync)
                {
                    if (e.Error)
                    {
                        FarmUnavailableDialog.Show();
                    }
                    else if (!e.PaddocksLoaded)
                    {
                        NoPaddocksDialog.Show();
                    }
                }
            });            
        }

        /// <summary>
        /// A failed sign-in hides the overlay and re-arms the account prompt but still goes on.
        /// With no farm selected it opens farm selection and returns before any service starts.
        /// Otherwise it switches farm if needed, or raises a paddocks-loaded event itself so the
        /// current data is bound and the overlay hidden.
        /// </summary>
        private void AccountManagerHelper_SignInCompleted(object sender, SignInCompletedEventArgs e)
        {
            if (e.Exception)
            {
                RunOnUiThread(() =>
                {
                    var overlayView = FindViewById<View>(Resource.Id.AuthProgressView);
                    overlayView.Visibility = ViewStates.Invisible;
                });

                _promptForAccount = true;
            }

            LogHelper.Info(TAG, "Sign in completed");

            // other activities can reset the account but the selection will still be stored here, when we come back to select,
            // it will trigger a change.
            if (Settings.SelectedFarmID == null)
            {
                LogHelper.Info(TAG, "No farm selected showing farm selection screen");
                StartFarmSelectionActivity();
                return;
            }
            else if (Settings.SelectedFarmID != null)
            {
                if (ViewModel.CurrentFarm == null || ViewModel.CurrentFarm.ID != Settings.SelectedFarmID.Value)
                {
                    SetCurrentFarm(Settings.SelectedFarmID.Value);
                }
                else
                {
                    PaddocksLoaded(this, new PaddocksLoadedEventArgs(true, false, true));
                }
            }
            
            LogHelper.Info(TAG, "Starting Services");
            // Services start only from here, after sign-in; the upload service is resumed and
            // forced, which starts a sync cycle at once.
            StartServices();
			
			// resume upload service - user will be fully signed in now.
			PastureApplication.UploadService.Resume();
			PastureApplication.UploadService.ForceNext();
        }
        
        /// <summary>
        /// Shows "Loading paddocks..." only when the farm has no local paddocks. After SelectFarm
        /// it binds if a farm is current, and offers to continue yesterday's walk only if the
        /// requested farm actually became current. Loads that finish later are shown through
        /// PaddocksLoaded.
        /// </summary>
        private void SetCurrentFarm(int selectedFarmID)
        {
            LogHelper.Verbose(TAG, "SetCurrentFarm {0}", selectedFarmID);

            if (!ViewModel.PaddocksExistForFarm(selectedFarmID))
            {
                RunOnUiThread(() =>
                {                  
                    var overlayView = FindViewById<View>(Resource.Id.AuthProgressView);
                    overlayView.FindViewById<TextView>(Resource.Id.OverlayTitle).Text = "Loading paddocks...";
                    overlayView.Visibility = ViewStates.Visible;
                });
            }
                
            ViewModel.SelectFarm(selectedFarmID);
            
            if (ViewModel.CurrentFarm != null)
            {
                Bind();
                
                if (ViewModel.CurrentFarm.ID == selectedFarmID)
                {
                    CheckForResumeFarmWalk();
                }
            }
        }
        
        /// <summary>
        /// The dialog is shown on the UI thread because callers include sign-in and load callbacks.
        /// </summary>
        private void CheckForResumeFarmWalk()
        {
            if (ViewModel.CanContinueYesterdaysFarmWalk())
            {                
                RunOnUiThread(() =>
                {
                    ContinueFarmWalkDialog.Show();
                });
            }
        }
        
        /// <summary>
        /// Clears the saved farm so that returning without a choice leads here again through the
        /// sign-in handler, and re-arms the account prompt so that return passes OnResume's gate.
        /// </summary>
        private void StartFarmSelectionActivity()
        {
            Settings.SelectedFarmID = null;
            _promptForAccount = true;
            
            StartActivity(typeof(FarmSelectionActivity));
        }
        
        /// <summary>
        /// Both answers change which walk the view model holds, so each rebinds afterwards.
        /// </summary>
        public AlertDialog ContinueFarmWalkDialog
        {
            get
            {
                if (_continueFarmWalkDialog == null)
                {
                    var builder = ViewModel.ContinueYesterdaysFarmWalkDialog.GetBuilder(
                        this,
                        (s, args) => { 
                            ViewModel.ContinueYesterdaysFarmWalk(); 
                            Bind();
                        },
                        (s, args) => { 
                            ViewModel.StartNewFarmWalk(); 
                            Bind();
                        }
                    );
                    
                    _continueFarmWalkDialog = builder.Create();
                }
                return _continueFarmWalkDialog;
            }
        }
        
        
        /// <summary>
        /// Confirming signs out; cancelling does nothing.
        /// </summary>
        public AlertDialog SignOutConfirmation
        {
            get
            {
                if (_signOutConfirmation == null)
                {
                    var builder = ViewModel.SignOutDialog.GetBuilder(
                        this,
                        (s, args) => SignOut(),
                        (s, args) => { }
                    );
                    
                    _signOutConfirmation = builder.Create();
                }

                return _signOutConfirmation;
            }
        }
        
        /// <summary>
        /// Sends the user to farm selection only when no farm became current; if one did,
        /// dismissing leaves the current farm shown.
        /// </summary>
        public AlertDialog NoPaddocksDialog
        {
            get
            {
                if (_noPaddocksDialog == null)
                {
                    var builder = ViewModel.NoPaddocksDialog.GetBuilder(
                        this,
                        (s, args) => {
						    LogHelper.Verbose(TAG, "Loading Farm selection view");

                            // user is not in the selected farm - stop them from seeing this farm again
                            if (ViewModel.CurrentFarm == null)
                            {
                                StartFarmSelectionActivity();
                            }
                        }                    
                    );
                    
                    _noPaddocksDialog = builder.Create();
                }
                
                return _noPaddocksDialog;
            }
        }
        
        /// <summary>
        /// Same rule as the no-paddocks dialog: farm selection opens only when no farm is current.
        /// </summary>
        public AlertDialog FarmUnavailableDialog
        {
            get
            {
                if (_farmUnavailableDialog == null)
                {
                    var builder = ViewModel.FarmUnavailableDialog.GetBuilder(
                        this,
                        (s, args) => {
                            if (ViewModel.CurrentFarm == null)
                            {
                                // user is not in the selected farm - stop them from seeing this farm again                                
                                StartFarmSelectionActivity();
                            }
                        }                    
                    );
                    
                    _farmUnavailableDialog = builder.Create();
                }
                
                return _farmUnavailableDialog;
            }
        }
        
        /// <summary>
        /// The retry runs on a worker thread; StartSync posts its own UI work, so this is allowed.
        /// </summary>
        public AlertDialog SyncFailNoInternetConnectionDialog
        {
            get
            {
                if (_noInternetConnectionDialog == null)
                {
                    var builder = ViewModel.NoInternetConnectionDialog.GetBuilder(
                        this,
                        (s, args) => {       
                            ThreadPool.QueueUserWorkItem(context => {                      
                                StartSync();
                            });
                        }
                    );
                    
                    _noInternetConnectionDialog = builder.Create();
                }
                
                return _noInternetConnectionDialog;
            }   
        }
		
		/// <summary>
		/// The retry sets the manual flag again because FinishSyncOnError cleared it right after
		/// showing this dialog, and without it a second failure would stay silent.
		/// </summary>
		public AlertDialog SyncFailMINDAWebErrorLoadingFarmsDialog
        {
            get
            {
                if (_mindaWebServiceError == null)
                {
                    var builder = ViewModel.MINDAWebErrorLoadingFarmsDialog.GetBuilder(
                        this,
                        (s, args) => {       
                            ThreadPool.QueueUserWorkItem(context => {
							    _manualSync = true;
                                StartSync();
                            });
                        }
                    );
                    
                    _mindaWebServiceError = builder.Create();
                }
                
                return _mindaWebServiceError;
            }   
        }
    }
}
