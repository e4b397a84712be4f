using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using DORVIREN.MINDAPasture.Core.Domain.Model;
using DORVIREN.MINDAPasture.Core.Services;
using MindaApi;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DORVIREN.MINDAPasture.Tests
{
    /// <summary>
    /// A temp folder with the database and settings, and the MINDA web API stand-in on this process's free port.
    /// </summary>
    public class TestEnvironment
    {
        /// <summary>
        /// This is read once, so all test data and assertions in a run use the same date.
        /// </summary>
        public static readonly DateTime Today = DateTime.Now.Date;
        private static int _port;
        private static MindaApiServer _server;

        public readonly string Folder = Directory.CreateTempSubdirectory("minda").FullName;
        public readonly QueryService Query;
        public readonly PastureApplicationSettings Settings;

        [ModuleInitializer]
        internal static void PointApiAtThisMachine()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Environment.SetEnvironmentVariable("MINDA_API_URL", "http://127.0.0.1:" + _port);
        }

        public TestEnvironment()
        {
            Query = new QueryService(PastureDatabase.Open(Path.Combine(Folder, "pasture.db")));
            Settings = new PastureApplicationSettings(Path.Combine(Folder, "settings.json"));
        }

        /// <summary>Serves the farms in <paramref name="json"/> (null: no server).</summary>
        public static void Serve(string json)
        {
            if (_server != null)
                _server.Stop();
            _server = null;
            // With null, nothing listens on the port, so the app's requests fail.
            if (json == null)
                return;
            var file = Path.GetTempFileName();
            // Tests write JSON with single quotes to avoid escaping inside C# strings.
            File.WriteAllText(file, json.Replace('\'', '"'));
            _server = new MindaApiServer(_port, file);
            _server.Start();
        }

        public static PastureCover Cover(int farmId, int paddockId, decimal? cover, DateTime date, PastureCoverStatus status = PastureCoverStatus.Pending)
        {
            // The names come from the IDs: Cover(1, 12, …) gives "Farm 1" and "Paddock 12".
            return new PastureCover { FarmId = farmId, FarmName = "Farm " + farmId, PaddockId = paddockId, PaddockName = "Paddock " + paddockId, Cover = cover, Date = date, Status = status };
        }
    }
}
