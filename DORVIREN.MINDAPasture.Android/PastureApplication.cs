/*
 * Builds the app's shared services once, when Android creates the Application, and registers them
 * in IoC; PastureBaseActivity.OnCreate later fills activity properties from there. The database,
 * settings, analytics log and screen-state files all live in the app's private files folder. One
 * MindaAuthorizationService instance serves as both the authorization and the credentials service,
 * which is why it is passed twice to AccountManagerHelper and HomeViewModel. The refresh, upload
 * and connectivity services are also kept as properties, so code holding the Application can reach
 * them without IoC.
 */
using System;
using System.IO;
using Android.App;
using Android.Runtime;
using DORVIREN.MINDAPasture.Core.Services;
using DORVIREN.MINDAPasture.Core.ViewModels;
using DORVIREN.MINDAPasture.Core.WebService;
using DORVIREN.MINDASuite.Core.Android;
using DORVIREN.MINDASuite.Core.Android.Services;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDASuite.Core.Infrastructure;
using DORVIREN.MINDASuite.Core.Services;
using MindaApi;

namespace DORVIREN.MINDAPasture.Android
{
    /// <summary>
    /// The composition root: opens the database in the app's data folder and registers the app's classes.
    /// </summary>
    [Application]
    public class PastureApplication : Application
    {
        public bool InBackground { get; set; }
        public RefreshFarmsAndPaddocksService RefreshService { get; private set; }
        public UploadPastureCoverEventsService UploadService { get; private set; }
        public ConnectivityService ConnectivityService { get; private set; }

        public bool IsConnected
        {
            get { return ConnectivityService.IsConnected; }
        }

        /// <summary>
        /// Xamarin.Android needs this handle constructor to create the managed object for the
        /// Java-side Application.
        /// </summary>
        public PastureApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            var folder = FilesDir.AbsolutePath;
            // PastureDatabase.Open creates the Farm, Paddock and PastureCover tables if they are
            // missing.
            var queryService = new QueryService(PastureDatabase.Open(Path.Combine(folder, "pasture.db")));
            var settings = new PastureApplicationSettings(Path.Combine(folder, "settings.json"));
            var authorizationService = new MindaAuthorizationService();
            var apiService = new MindaPastureAPIService(new OAuth2Client(), authorizationService);
            var analyticsService = new AnalyticsService(Path.Combine(folder, "analytics.log"));
            // The refresh and upload workers are only built here; their threads start only when
            // Start is called on them.
            RefreshService = new RefreshFarmsAndPaddocksService(apiService, queryService, settings);
            UploadService = new UploadPastureCoverEventsService(apiService, queryService);
            ConnectivityService = new ConnectivityService(this);

            IoC.Register<IQueryService>(queryService);
            // The settings object is registered under both its own type and
            // MindaApplicationSettings, so PastureBaseActivity's two settings properties receive
            // it.
            IoC.Register(settings);
            IoC.Register<MindaApplicationSettings>(settings);
            IoC.Register<IMindaAuthorizationService>(authorizationService);
            IoC.Register<ICredentialsService>(authorizationService);
            IoC.Register<IAnalyticsService>(analyticsService);
            IoC.Register(RefreshService);
            IoC.Register(UploadService);
            IoC.Register(ConnectivityService);
            IoC.Register(new AccountManagerHelper(this, authorizationService, authorizationService, settings));
            IoC.Register(new ApplicationStateService(Path.Combine(folder, "state.json")));
            IoC.Register(new AuthTokenType());
            // The view models are built here with their services, so they must be registered after
            // the services they take.
            IoC.Register(new HomeViewModel(authorizationService, authorizationService, settings, RefreshService, queryService, UploadService, analyticsService));
            IoC.Register(new FarmSelectionViewModel(authorizationService, queryService, RefreshService));
            IoC.Register(new EnterPastureCoverViewModel(queryService, settings));
        }
    }
}
