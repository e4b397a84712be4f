/*
 * Shows the terms and conditions from a bundled HTML asset and records acceptance when the user
 * taps the accept button. OnCreate turns off the valid-account check, runs the base setup, loads
 * the layout, wires the button and renders the HTML with clickable links. Accepting sets the
 * AcceptedTermsAndConditions setting, returns Result.Ok to the calling activity and closes this
 * one.
 */
using System;
using System.IO;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;

using DORVIREN.MINDAPasture.Core.Domain;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDASuite.Core.Utilities;

namespace DORVIREN.MINDAPasture.Android
{
	[Activity(
		Label = "Terms & Conditions",
		ScreenOrientation = ScreenOrientation.Portrait,
		ConfigurationChanges = ConfigChanges.Orientation)]
	public class TermsAndConditionsActivity : PastureBaseActivity
	{
		private readonly string TAG = string.Format("{0} {1} {2}", AppConstants.TAG, PastureAppConstants.TAG, "TermsAndConditionsActivity");

		protected override void OnCreate(Bundle bundle)
		{
			LogHelper.Info(TAG, "Created");

			// Set before base.OnCreate so the flag already holds false while the base setup runs.
			_checkForValidAccount = false;
			LogHelper.Verbose(TAG, "Check for valid account {0}", _checkForValidAccount);

			base.OnCreate(bundle);

			SetContentView(Resource.Layout.TermsAndConditions);

			Button acceptButton = FindViewById<Button>(Resource.Id.AcceptButton);
			acceptButton.Click += new EventHandler(AcceptButton_Click);

			TextView termsAndConditionsText = FindViewById<TextView>(Resource.Id.TermsAndConditionsText);
			using (var reader = new StreamReader(Assets.Open("TermsAndConditions.html")))
			{
				termsAndConditionsText.TextFormatted = Html.FromHtml(reader.ReadToEnd());
				termsAndConditionsText.MovementMethod = LinkMovementMethod.Instance;
			}
		}

		protected override void OnResume()
		{
			// Uses the base class's no-account-manager resume path in place of base.OnResume.
			base.OnResumeNoAccountManager();
		}

		/// <summary>
		/// Both overrides are left empty, so this activity does nothing on these base-class hooks.
		/// </summary>
		protected override void AddToStack() { }

		protected override void RemoveFromStack() { }

		private void AcceptButton_Click(object sender, EventArgs e)
		{
			MindaApplicationSettings.AcceptedTermsAndConditions = true;

			// Set before Finish so the result is delivered to the caller when the activity closes.
			SetResult(Result.Ok);

			Finish();
		}
	}
}
