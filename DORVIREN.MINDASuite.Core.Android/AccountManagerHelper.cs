/*
 * Links MINDA sign-in to Android's AccountManager and treats the first account of type AccountType
 * as the MINDA account. GetAuthToken signs in off the UI thread. When the signed-in username
 * differs from the account name, it replaces the device account. It copies the username into the
 * settings and reports through SignInCompleted on the given activity's UI thread. DeleteAccount
 * removes the account and clears those same settings.
 */
using System;
using System.Linq;
using System.Threading;
using Android.Accounts;
using Android.App;
using Android.Content;
using DORVIREN.MINDAPasture.Core.Services;
using DORVIREN.MINDASuite.Core.Android.Utilities.Events;
using DORVIREN.MINDASuite.Core.Services;
using DORVIREN.MINDASuite.Core.Utilities;

namespace DORVIREN.MINDASuite.Core.Android
{
    /// <summary>
    /// Signs the user in through the MINDA sign-in service and keeps the signed-in user as the device's MINDA account.
    /// </summary>
    public class AccountManagerHelper
    {
        public const string AccountType = "DORVIREN.MINDA";

        private readonly Context _context;
        private readonly IMindaAuthorizationService _authorizationService;
        private readonly ICredentialsService _credentialsService;
        private readonly PastureApplicationSettings _settings;

        public Type ResetActivity { get; set; }

        public event EventHandler<SignInCompletedEventArgs> SignInCompleted;

        public AccountManagerHelper(Context context, IMindaAuthorizationService authorizationService, ICredentialsService credentialsService, PastureApplicationSettings settings)
        {
            _context = context;
            _authorizationService = authorizationService;
            _credentialsService = credentialsService;
            _settings = settings;
        }

        public Account GetAccount()
        {
            // Returns null when no account of this type exists, which PastureBaseActivity reads as
            // signed out.
            return AccountManager.Get(_context).GetAccountsByType(AccountType).FirstOrDefault();
        }

        public string GetAccountName()
        {
            var account = GetAccount();
            return account == null ? null : account.Name;
        }

        /// <summary>
        /// Signs in on a background thread, adds the account, and raises SignInCompleted on the activity's UI thread.
        /// </summary>
        public void GetAuthToken(Activity activity, AuthTokenType tokenType, bool notifyAuthFailure, bool promptForCredentials)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                SignInCompletedEventArgs result;
                try
                {
                    _authorizationService.SignIn();
                    var username = _credentialsService.Username;
                    // The same name keeps the existing account. A different name, or no account,
                    // removes any old one and adds a new one: account "a" followed by sign-in as
                    // "b" leaves only "b".
                    if (GetAccountName() != username)
                    {
                        DeleteAccount(activity, tokenType);
                        // The account is added with no password and no user data.
                        AccountManager.Get(_context).AddAccountExplicitly(new Account(username, AccountType), null, null);
                    }
                    // Username, UserDisplayName and UserID all receive the same username.
                    _settings.Username = _settings.UserDisplayName = _settings.UserID = username;
                    result = new SignInCompletedEventArgs(false, false, true);
                }
                catch (Exception ex)
                {
                    LogHelper.Error("AccountManagerHelper", "Sign in failed: {0}", ex.Message);
                    // The third argument records whether a device account still exists after the
                    // failed sign-in.
                    result = new SignInCompletedEventArgs(false, true, GetAccount() != null);
                }
                // Raised on the UI thread so handlers can touch views. The event is read only at
                // that point, so an activity that unsubscribed in OnPause meanwhile receives
                // nothing.
                activity.RunOnUiThread(() =>
                {
                    if (SignInCompleted != null)
                        SignInCompleted(this, result);
                });
            });
        }

        public void DeleteAccount(Context context, AuthTokenType tokenType)
        {
            var account = GetAccount();
            if (account != null)
                AccountManager.Get(context).RemoveAccountExplicitly(account);
            // The settings are cleared even when there was no account to remove.
            _settings.Username = _settings.UserDisplayName = _settings.UserID = null;
        }
    }
}
