/*
 * Checks the path from first start to a chosen farm: the terms, the accounts file written by
 * sign-in and cleared by sign-out, the farm list, retries when offline or when the API fails, and
 * the no-farms dialog. Each test gets its own AppSession and folder.
 */
using System;
using System.IO;
using Xunit;

namespace DORVIREN.MINDAPasture.Tests.App
{
    public class SignInAndFarmChoiceTests : IDisposable
    {
        private readonly AppSession _app = new AppSession();

        public void Dispose()
        {
            _app.Dispose();
        }

        [Fact]
        public void TheTermsShowOnTheFirstStartOnlyAndAcceptingThemGoesOn()
        {
            var screen = _app.Start();
            Assert.Contains("== Terms & Conditions ==", screen);
            Assert.Contains("By tapping Accept you agree", screen);

            Assert.Contains("== Farm Selection ==", _app.Do("click AcceptButton"));
            // Accepting is stored in the folder, so a restart skips the terms.
            Assert.DoesNotContain("Terms", _app.Start());
        }

        [Fact]
        public void SignInAddsTheAccountAndSignOutFromTheMenuDeletesIt()
        {
            _app.OpenFarm();
            Assert.Contains("SignOutUserName: farmer", _app.Do("click HomeExpandMenuButton"));
            Assert.Contains("farmer", File.ReadAllText(Path.Combine(_app.Folder, "accounts")));

            Assert.Contains("-- dialog: Sign Out --", _app.Do("click SignOutMenu"));
            var screen = _app.Do("dialog positive");
            Assert.Contains("HomeHeaderLabel: No Farm Selected", screen);
            // Signing out leaves the accounts file present but empty.
            Assert.Equal(string.Empty, File.ReadAllText(Path.Combine(_app.Folder, "accounts")));

            // Starting again asks for a farm and signs in again, which writes the account back.
            Assert.Contains("== Farm Selection ==", _app.Start());
            Assert.Contains("farmer", File.ReadAllText(Path.Combine(_app.Folder, "accounts")));
        }

        [Fact]
        public void ChoosingAFarmLoadsItsPaddocksOnHomeAndBackSignsOut()
        {
            _app.Start();
            var screen = _app.Do("click AcceptButton");
            Assert.Contains("0. Riverside | J Smith", screen);
            Assert.Contains("1. Hilltop", screen);

            screen = _app.Do("item farmListView 0");
            Assert.Contains("== Pasture ==", screen);
            Assert.Contains("HomeHeaderLabel: Riverside", screen);
            Assert.Contains("0. Paddock 1 | -", screen);

            _app.Do("click HomeExpandMenuButton", "click SignOutMenu", "dialog positive");
            _app.Start();
            // The variable is set after the restart, so only the sign-in that the up button starts
            // picks up the new name.
            Environment.SetEnvironmentVariable("MINDA_USER", "contractor");
            try
            {
                Assert.Contains("== Farm Selection ==", _app.Do("click upButton"));
                Assert.Contains("contractor", File.ReadAllText(Path.Combine(_app.Folder, "accounts")));
            }
            finally
            {
                // Clearing it puts the following tests back on "farmer". Tests run one at a time,
                // so no other test sees it meanwhile.
                Environment.SetEnvironmentVariable("MINDA_USER", null);
            }
        }

        [Fact]
        public void OfflineTheFarmListOffersRetry()
        {
            _app.Start();
            var screen = _app.Do("offline", "click AcceptButton");
            Assert.Contains("MINDA Pasture can't connect to the internet to get your farms.", screen);

            screen = _app.Do("online", "dialog positive", "dialog positive");
            Assert.Contains("0. Riverside", screen);
            Assert.DoesNotContain("-- dialog", screen);
        }

        [Fact]
        public void AFailingApiShowsTheMindaWebErrorAndRetryLoadsTheFarms()
        {
            _app.Start();
            // The app is already running when the server stops, so only the farm list request
            // fails.
            TestEnvironment.Serve(null);
            Assert.Contains("MINDA on the web has encountered an error", _app.Do("click AcceptButton"));

            // The server is started again before retry, so retry succeeds.
            TestEnvironment.Serve(AppSession.Farms);
            Assert.Contains("0. Riverside", _app.Do("dialog positive"));
        }

        [Fact]
        public void NoFarmsShowsTheDialogWhoseWhyOpensHelpAndGoOnlineOpensMindaOnTheWeb()
        {
            // An empty array serves a user with no farms.
            TestEnvironment.Serve("[]");
            _app.Start();
            var screen = _app.Do("click AcceptButton");
            Assert.Contains("-- dialog: No Farms Available --", screen);
            Assert.Contains("noFarmsTextView: You don’t have any farms available.", screen);

            Assert.Contains("HelpTitle: Why are there no farms?", _app.Do("dialog positive"));
            _app.Do("back", "click goOnlineButton");
            // The device logs the address it is asked to open. It matches the loopback address
            // TestEnvironment put in MINDA_API_URL.
            Assert.Contains("open: http://127.0.0.1:", _app.Output.ToString());
        }
    }
}
