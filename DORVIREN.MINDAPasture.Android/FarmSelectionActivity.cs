/*
 * Lets a signed-in user pick a farm. Once sign-in completes, farms are loaded on a worker thread
 * through the view model and shown in a list. Tapping a farm stores its ID in settings and closes
 * the screen. Leaving through back or up cancels, signs out and deletes the account. A missing
 * connection or a failed load shows a dialog whose first callback retries the load and whose
 * second leaves; an empty result shows a message and one dialog at a time.
 */
using System;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDASuite.Core.Android;
using DORVIREN.MINDASuite.Core.Utilities;
using DORVIREN.MINDAPasture.Android.Adapters;
using DORVIREN.MINDAPasture.Core.Domain;
using DORVIREN.MINDAPasture.Core.Domain.Model;
using DORVIREN.MINDAPasture.Core.ViewModels;
using DORVIREN.MINDASuite.Core.Android.Utilities.Events;

namespace DORVIREN.MINDAPasture.Android
{
    [Activity(Label = "Farm Selection",
              ConfigurationChanges = ConfigChanges.Orientation,
              ScreenOrientation = ScreenOrientation.Portrait)]
    public class FarmSelectionActivity : PastureBaseActivity
    {
        private AlertDialog _alert;
        /// <summary>
        /// Log tag made of the app-wide tag, the pasture tag and the class name, separated by
        /// spaces.
        /// </summary>
        private readonly string TAG = string.Format("{0} {1} {2}", AppConstants.TAG, PastureAppConstants.TAG, @"FarmSelectionActivity");
        /// <summary>
        /// Set while the no-farms dialog is showing so repeated empty loads don't stack dialogs;
        /// either dialog button clears it.
        /// </summary>
        private bool noFarmDialogIsOpen = false;

        public FarmSelectionViewModel ViewModel { get; set; }
        public object SignActivity { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            LogHelper.Info(TAG, @"Created.");

            // If the farm list screen is start, do not check for a valid account
            _checkForValidAccount = false;
            // Both flags are assigned before base.OnCreate runs, so anything that reads them
            // during that call sees these values.
            _forceAuthTokenCheck = true;

            LogHelper.Verbose(TAG, "Check for valid account {0}", _checkForValidAccount);
            
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.FarmSelectionLayout);

            var listView = FindViewById<ListView>(Resource.Id.farmListView);

            // Setup our item click event handlers 
            listView.ItemClick += listView_ItemClick;
            // Single choice mode matches the one-farm selection made in the item click handler.
            listView.ChoiceMode = ChoiceMode.Single;

            FindViewById<Button>(Resource.Id.goOnlineButton).Click += GoOnlineButton_Click;
            FindViewById<Button>(Resource.Id.upButton).Click += UpButton_Click;

            // Check for a connection on load
            if (!ConnectivityService.IsConnected)
                ShowNoInternetConnectionDialog();
        }

        public override void OnBackPressed()
        {
            Back();
        }

        /// <summary>
        /// Hides an inherited Back; calls made in this class use this version.
        /// </summary>
        new void Back()
        {
            // Canceled tells the caller that no farm was chosen, unlike the item click path, which
            // finishes without setting a result.
            SetResult(Result.Canceled);
            ViewModel.SignOut();
            AccountManagerHelper.DeleteAccount(this, null);
            Finish();
        }

        private void GoOnlineButton_Click(object sender, EventArgs e)
        {
            var browserIntent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(AppConstants.MINDA_WEB_URL));
            StartActivity(browserIntent);
        }

        private void UpButton_Click(object sender, EventArgs e)
        {
            Back();
        }

        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var listView = FindViewById<ListView>(Resource.Id.farmListView);
            // The list only gets a FarmListAdapter in PopulateFarms, so the cast relies on farms
            // having been loaded before any click.
            var adapter = listView.Adapter as FarmListAdapter;

            // When an item on the list is clicked we select that farm as the current farm
            Farm selectedFarm = adapter[e.Position];
            // The choice travels back only through this setting, not through the activity result.
            PastureApplicationSettings.SelectedFarmID = selectedFarm.ID;

            // Return to parent activity
            Finish();
        }

        internal override void AccountManagerHelper_SignInCompleted(object sender, SignInCompletedEventArgs e)
        {
            LogHelper.Info(TAG, "Sign in completed");
            // A failed sign-in, by bad auth or by exception, leaves the screen and also signs out
            // and deletes the account.
            if (e.BadAuth || e.Exception)
            {
                Back();
                return;
            }
            
            PopulateFarms();
        }

        private void ShowNoInternetConnectionDialog()
        {
            var builder = DialogContentHelper.GetBuilder(ViewModel.NoInternetConnectionDialog, this,
                    (object s, DialogClickEventArgs args) =>
                    {
                        PopulateFarms();
                    },
                    (object s, DialogClickEventArgs args) =>
                    {
                        Back();
                    });

            RunOnUiThread(() =>
            {
                _alert = builder.Create();
                _alert.Show();
            });
        }

        private void PopulateFarms()
        {
            // Loading runs on a thread-pool thread so the network call stays off the UI thread;
            // each view change is posted back with RunOnUiThread.
            ThreadPool.QueueUserWorkItem(c =>
            {
                // The connection is checked again on every attempt, so a retry while still offline
                // shows the dialog once more instead of loading.
                if (!ConnectivityService.IsConnected)
                {
                    ShowNoInternetConnectionDialog();
                    return;
                }

                var loadingLayoutRoot = FindViewById<View>(Resource.Id.farmsLoadingLayoutRoot);
                RunOnUiThread(() =>
                {
                    loadingLayoutRoot.FindViewById<TextView>(Resource.Id.loadingLayoutNote).Text = "Loading Farms...";
                    loadingLayoutRoot.Visibility = ViewStates.Visible;
                });
                
                try
                {
                    ViewModel.LoadFarms();

                    RunOnUiThread(() =>
                    {
                        LogHelper.Info(TAG, "Populating list adapter");

                        var listView = FindViewById<ListView>(Resource.Id.farmListView);
                        // A new adapter is built on each successful load, replacing any earlier
                        // list.
                        listView.Adapter = new FarmListAdapter(this, ViewModel.Farms);

                        loadingLayoutRoot.Visibility = ViewStates.Gone;
                        FindViewById<TextView>(Resource.Id.noFarmsTextView).Visibility = ViewStates.Gone;

                        // A null list and an empty list are both handled as no farms.
                        if (ViewModel.Farms == null || !ViewModel.Farms.Any())
                        {
                            LogHelper.Info(TAG, "No Farms found for current user");
                            loadingLayoutRoot.Visibility = ViewStates.Gone;
                            NoFarmsAvailable();
                        }
                    });
                }
                catch (Exception ex)
                {
                    LogHelper.Error(TAG, "Error on populating Farms: " + ex.Message);
                    // Logs the full exception, with stack trace, after the short message above.
                    LogHelper.Error(TAG, "{0}" + ex.ToString());
                    RunOnUiThread(() =>
                    {
                        loadingLayoutRoot.Visibility = ViewStates.Gone;
                        var builder = DialogContentHelper.GetBuilder(ViewModel.MINDAWebErrorLoadingFarmsDialog,
                            this,
                            (s, args) =>
                            {
                                // Retrying calls PopulateFarms again, which starts a fresh worker
                                // item and repeats the connectivity check.
                                PopulateFarms();
                            },
                            (s, args) =>
                            {
                                Back();
                            });
                        builder.Show();
                    });                    
                }                
            });
        }

        private void NoFarmsAvailable()
        {
            // Guard against a second dialog when a retry finds no farms while the first dialog is
            // still open.
            if (noFarmDialogIsOpen) return;

            noFarmDialogIsOpen = true;

            FindViewById<TextView>(Resource.Id.noFarmsTextView).Visibility = ViewStates.Visible;

            var builder = DialogContentHelper.GetBuilder(ViewModel.NoFarmsAvailableDialog,
                    this,
                    (s, args) =>
                    {
                        // Opens the help screen but keeps this activity, so the user comes back to
                        // the farm list.
                        StartActivity(typeof(NoFarmsHelpActivity));
                        noFarmDialogIsOpen = false;
                    },
                    (s, args) =>
                    {
                        noFarmDialogIsOpen = false;
                    });
            builder.Show();
        }

        /// <summary>
        /// Overridden with an empty body so the base implementation does not run for this activity.
        /// </summary>
        protected override void AddToStack()
        {
            
        }

        /// <summary>
        /// Empty for the same reason as AddToStack, so the two stay paired.
        /// </summary>
        protected override void RemoveFromStack()
        {
           
        }
    }
}
