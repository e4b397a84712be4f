using System;
using System.IO;
using Android.Runtime;
using DORVIREN.MINDAPasture.Android;
using Xunit;

namespace DORVIREN.MINDAPasture.Tests.App
{
    /// <summary>
    /// The app started in the Android stand-in on a fresh data folder, against the MINDA web API stand-in.
    /// </summary>
    public class AppSession : IDisposable
    {
        /// <summary>
        /// TestEnvironment.Serve turns the single quotes into double quotes. Paddock 1 has one
        /// cover dated three days before Today. Back Run is out of rotation and has no walk order.
        /// Hilltop has no paddocks, and Valley has one paddock.
        /// </summary>
        public static readonly string Farms = "[{'idField':1,'nameField':'Riverside','ownerNameField':'J Smith','preGrazingTargetField':3000,'postGrazingTargetField':1500,'paddocksField':[" +
            "{'idField':11,'nameField':'Paddock 1','areaField':2,'walkOrderField':1,'inRotationField':true,'lastRecordedCoversField':[{'coverField':2400,'dateField':'" + TestEnvironment.Today.AddDays(-3).ToString("s") + "'}]}," +
            "{'idField':12,'nameField':'Paddock 2','areaField':3,'walkOrderField':2,'inRotationField':true},{'idField':13,'nameField':'Back Run','areaField':10,'inRotationField':false}]}," +
            "{'idField':2,'nameField':'Hilltop','paddocksField':[]},{'idField':3,'nameField':'Valley','paddocksField':[{'idField':31,'nameField':'Flat','inRotationField':true}]}]";

        /// <summary>
        /// The same folder is reused by every Start, so the database, settings and accounts survive
        /// a restart within one test.
        /// </summary>
        public readonly string Folder = Directory.CreateTempSubdirectory("minda-app").FullName;
        public readonly StringWriter Output = new StringWriter();
        public Device Device { get; private set; }

        public AppSession(string farms = null)
        {
            TestEnvironment.Serve(farms ?? Farms);
        }

        public string Start()
        {
            // A second Start is a restart of the app on the same folder, not a fresh install.
            if (Device != null)
                Stop();
            Device = Device.Start(typeof(PastureApplication).Assembly, Folder, Output);
            return Screen();
        }

        /// <summary>Runs the console commands and returns the screen they leave.</summary>
        public string Do(params string[] commands)
        {
            foreach (var command in commands)
                Device.Execute(command);
            return Screen();
        }

        private string Screen()
        {
            var screen = Device.Screen();
            // Output keeps everything written since the session began, so a crash at any earlier
            // step also fails each later screen read.
            Assert.DoesNotContain("crash:", Output.ToString());
            Assert.DoesNotContain("error:", Output.ToString());
            return screen;
        }

        /// <summary>Accepts the terms and chooses the first farm.</summary>
        public string OpenFarm()
        {
            Start();
            return Do("click AcceptButton", "item farmListView 0");
        }

        private void Stop()
        {
            var application = (PastureApplication)Device.Application;
            application.RefreshService.Suspend();
            application.UploadService.Suspend();
            Device.Stop();
        }

        public void Dispose()
        {
            if (Device != null)
                Stop();
        }
    }
}
