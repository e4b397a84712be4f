/*
 * Lets the user enter pasture cover one paddock at a time and step back and forth through the
 * day's paddocks held by EnterPastureCoverViewModel. The base class's OnCreate injects the view
 * model. It is then loaded for today's date and placed on the paddock whose ID arrived as an
 * intent extra. Every move first copies the edit box into the view model, then navigates, then
 * re-binds the screen. Every way out saves the current paddock's cover and finishes: Done, Up,
 * Back, or Next on the last paddock.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using DORVIREN.MINDAPasture.Core.Domain;
using DORVIREN.MINDAPasture.Core.ViewModels;

namespace DORVIREN.MINDAPasture.Android.Activities
{
    [Activity(Label = "Pasture Cover", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
    public class EnterPastureCoverActivity : PastureBaseActivity
    {
        public EnterPastureCoverViewModel ViewModel { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            // Stops PastureBaseActivity.OnResume from starting a sign-in when the device has no
            // account, so this screen opens without one.
            _checkForValidAccount = false;
            // The base OnCreate fills ViewModel and State through IoC.BuildUp, so neither may be
            // used before this call; it also calls the AddToStack override below.
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.EnterCover);

            ViewModel.LoadPaddocks(DateTime.Now.Date);
            // int.Parse throws if the PADDOCK_ID extra is missing or not a whole number.
            ViewModel.SetCurrentPaddock(int.Parse(Intent.GetStringExtra(PastureAppConstants.PADDOCK_ID)));

            FindViewById<Button>(Resource.Id.NextButton).Click += (sender, e) =>
            {
                // On the last paddock, Next behaves like Done and the view model is not advanced.
                if (ViewModel.NextPaddock == null)
                {
                    SaveAndFinish();
                    return;
                }
                // Reading before Next keeps the typed value with the paddock being left rather
                // than the one arrived at.
                ReadCover();
                ViewModel.Next();
                Bind();
            };
            FindViewById<Button>(Resource.Id.PreviousButton).Click += (sender, e) =>
            {
                ReadCover();
                ViewModel.Previous();
                Bind();
            };
            FindViewById<Button>(Resource.Id.DoneButton).Click += (sender, e) => SaveAndFinish();
            FindViewById<Button>(Resource.Id.UpButton).Click += (sender, e) => SaveAndFinish();
            FindViewById<TextView>(Resource.Id.TotallyUselessText).Text = ViewModel.TotallyUselessText;

            Bind();
        }

        public override void OnBackPressed()
        {
            SaveAndFinish();
        }

        private void ReadCover()
        {
            ViewModel.PastureCover = FindViewById<EditText>(Resource.Id.PastureCover).Text;
        }

        private void SaveAndFinish()
        {
            ReadCover();
            ViewModel.SaveCurrentPasture();
            Finish();
        }

        private void Bind()
        {
            FindViewById<TextView>(Resource.Id.Title).Text = ViewModel.CurrentPaddock.Name;
            FindViewById<TextView>(Resource.Id.PriorCoverText).Text = ViewModel.PreviousPastureCoverText;
            FindViewById<TextView>(Resource.Id.HelperText).Text = ViewModel.HelperText;
            // Overwrites whatever was typed with the stored cover of the paddock just moved to.
            FindViewById<EditText>(Resource.Id.PastureCover).Text = ViewModel.PastureCover;

            var previousButton = FindViewById<Button>(Resource.Id.PreviousButton);
            previousButton.Text = ViewModel.PreviousText;
            // Invisible keeps the button's space in the layout, so the other buttons do not shift
            // on the first paddock.
            previousButton.Visibility = ViewModel.PreviousPaddock == null ? ViewStates.Invisible : ViewStates.Visible;
            FindViewById<Button>(Resource.Id.NextButton).Text = ViewModel.NextText;

            // Re-records the stack entry on every bind, so it tracks the paddock now shown.
            AddToStack();
        }

        protected override void AddToStack()
        {
            // The entry carries the paddock ID so the screen can be reopened on that paddock;
            // nothing is recorded while the view model has no current paddock.
            if (ViewModel.CurrentPaddock != null)
                State.AddToStack(GetType().FullName, new Dictionary<string, string> { { PastureAppConstants.PADDOCK_ID, ViewModel.CurrentPaddock.ID.ToString() } });
        }
    }
}
