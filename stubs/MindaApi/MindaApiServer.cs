// Stand-in for the MINDA web API (pasture services v0): a small working replacement on 127.0.0.1
// that serves the farms, paddocks and recorded covers of one user from a JSON data file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using DORVIREN.MINDAPasture.Core.WebService.DTO;
using Newtonsoft.Json;

namespace MindaApi
{
    [DataContract]
    public class FarmData : FarmDTO
    {
        [DataMember(Name = "paddocksField")]
        public List<PaddockDTO> Paddocks { get; set; }
    }

    public class MindaApiServer
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<FarmData> _farms;

        public MindaApiServer(int port, string dataFile)
        {
            _farms = JsonConvert.DeserializeObject<List<FarmData>>(File.ReadAllText(dataFile));
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        }

        public void Start()
        {
            _listener.Start();
            new Thread(() =>
            {
                while (_listener.IsListening)
                {
                    try { Handle(_listener.GetContext()); }
                    catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException) { }
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath.ToLowerInvariant().TrimEnd('/');
            int status = 404;
            string reason = null, body = null;
            var auth = request.Headers["Authorization"];
            lock (_farms)
            {
                if (auth == null || !auth.StartsWith("Bearer ") || auth.Length <= 7)
                    status = 401;
                else if (request.HttpMethod == "GET" && path == "/services/pasture/v0/userfarms")
                {
                    if (_farms.Any())
                        Ok(new UserFarmsResponse { Farms = _farms.Select(f => new FarmDTO { ID = f.ID, Name = f.Name, OwnerName = f.OwnerName, PreGrazingTarget = f.PreGrazingTarget, PostGrazingTarget = f.PostGrazingTarget }).ToList() }, out status, out body);
                    else
                        NoContent("User does not have access to any farms", out status, out reason);
                }
                else if (request.HttpMethod == "GET" && path.StartsWith("/services/pasture/v0/paddocks/"))
                {
                    var farm = _farms.FirstOrDefault(f => f.ID.ToString() == path.Substring(path.LastIndexOf('/') + 1));
                    if (farm != null && farm.Paddocks != null && farm.Paddocks.Any())
                        Ok(new PaddocksResponse { Paddocks = farm.Paddocks }, out status, out body);
                    else
                        NoContent("User does not have access to any paddocks", out status, out reason);
                }
                else if (request.HttpMethod == "PUT" && path == "/services/pasture/v0/event/pasturecover")
                {
                    var cover = JsonConvert.DeserializeObject<PastureCoverEventDTO>(new StreamReader(request.InputStream).ReadToEnd());
                    var farm = _farms.FirstOrDefault(f => f.ID == cover.FarmId);
                    var paddock = farm == null || farm.Paddocks == null ? null : farm.Paddocks.FirstOrDefault(p => p.ID == cover.PaddockId);
                    if (paddock != null)
                    {
                        paddock.PastureCovers = (paddock.PastureCovers ?? new List<PastureCoverDTO>()).Where(c => c.Date.Date != cover.Date.Date).ToList();
                        if (cover.Cover.HasValue)
                            paddock.PastureCovers.Add(new PastureCoverDTO { Cover = cover.Cover.Value, Date = cover.Date, Source = "MINDA Pasture" });
                        NoContent("Pasture cover recorded", out status, out reason);
                    }
                }
            }
            Console.WriteLine("{0} {1} -> {2}", request.HttpMethod, request.Url.PathAndQuery, status);
            context.Response.StatusCode = status;
            if (reason != null)
                context.Response.StatusDescription = reason;
            if (body != null)
            {
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            context.Response.Close();
        }

        private static void Ok(object response, out int status, out string body)
        {
            status = 200;
            body = JsonConvert.SerializeObject(response);
        }

        private static void NoContent(string reason, out int status, out string reasonPhrase)
        {
            status = 204;
            reasonPhrase = reason;
        }
    }
}
