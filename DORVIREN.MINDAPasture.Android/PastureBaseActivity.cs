/*
 * Gives every activity its services, a place in the saved screen stack and an account check.
 * OnCreate fills the public properties through IoC.BuildUp, then records the activity in
 * ApplicationStateService under its type's full name; OnDestroy removes that entry. OnResume
 * subscribes to SignInCompleted and may start a sign-in, and OnPause unsubscribes, so only the
 * activity in front receives sign-in results.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using DORVIREN.MINDAPasture.Core.Services;
using DORVIREN.MINDASuite.Core.Android;
using DORVIREN.MINDASuite.Core.Android.Services;
using DORVIREN.MINDASuite.Core.Android.Utilities.Events;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDASuite.Core.Infrastructure;

namespace DORVIREN.MINDAPasture.Android
{
    /// <summary>
    /// An activity above Home: gets its services, keeps its place in the saved screen stack, and checks the account on resume.
    /// </summary>
    public abstract class PastureBaseActivity : Activity
    {
        /// <summary>
        /// Subclasses clear this in their OnCreate so that OnResume skips the no-account sign-in.
        /// </summary>
        protected bool _checkForValidAccount = true;
        protected bool _forceAuthTokenCheck = false;

        public ConnectivityService ConnectivityService { get; set; }
        public PastureApplicationSettings PastureApplicationSettings { get; set; }
        public MindaApplicationSettings MindaApplicationSettings { get; set; }
        public AccountManagerHelper AccountManagerHelper { get; set; }
        public AuthTokenType TokenType { get; set; }
        public ApplicationStateService State { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Must come before AddToStack, which uses the State property filled here.
            IoC.BuildUp(this);
            AddToStack();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Removing before adding keeps exactly one subscription, even if OnResume runs again
            // without OnPause.
            AccountManagerHelper.SignInCompleted -= AccountManagerHelper_SignInCompleted;
            AccountManagerHelper.SignInCompleted += AccountManagerHelper_SignInCompleted;
            // A sign-in starts when a check is forced, or when the check is on and no device
            // account exists; with the check off and none forced, nothing happens.
            if (_forceAuthTokenCheck || (_checkForValidAccount && AccountManagerHelper.GetAccount() == null))
                AccountManagerHelper.GetAuthToken(this, TokenType, true, true);
        }

        /// <summary>
        /// Calls Activity.OnResume directly, so a subclass using it gets neither the
        /// SignInCompleted subscription nor the account check.
        /// </summary>
        protected void OnResumeNoAccountManager()
        {
            base.OnResume();
        }

        protected override void OnPause()
        {
            AccountManagerHelper.SignInCompleted -= AccountManagerHelper_SignInCompleted;
            base.OnPause();
        }

        protected override void OnDestroy()
        {
            RemoveFromStack();
            base.OnDestroy();
        }

        protected virtual void AddToStack()
        {
            State.AddToStack(GetType().FullName, new Dictionary<string, string>());
        }

        protected virtual void RemoveFromStack()
        {
            State.RemoveFromStack(GetType().FullName);
        }

        /// <summary>
        /// Empty by default; a subclass overrides it to react to a sign-in result, which
        /// AccountManagerHelper raises on the UI thread.
        /// </summary>
        internal virtual void AccountManagerHelper_SignInCompleted(object sender, SignInCompletedEventArgs e)
        {
        }

        protected void Back()
        {
            Finish();
        }
    }
}
