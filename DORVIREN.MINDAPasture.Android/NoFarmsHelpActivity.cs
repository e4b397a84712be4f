/*
 * Shows a fixed help page explaining why no farms are listed and how to get access. The base
 * account check is turned off, so the page opens even with no signed-in account.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace DORVIREN.MINDAPasture.Android
{
    [Activity(Label = "Help", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
    public class NoFarmsHelpActivity : PastureBaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            _checkForValidAccount = false;
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Help);

            // Title and text are set in code, not in the Help layout, so the layout can serve
            // other help pages.
            FindViewById<TextView>(Resource.Id.HelpTitle).Text = "Why are there no farms?";
            FindViewById<TextView>(Resource.Id.HelpText).Text =
                "MINDA Pasture shows the farms you can access in MINDA Land & Feed. Ask the farm's owner to give you access, " +
                "or sign in to MINDA on the web with Go online to check your farms and their paddocks.";
        }
    }
}
