/*
 * Sends each request synchronously through one shared HttpClient with a 30-second timeout, with
 * the given token as the Bearer Authorization header. GetRequest reads the body as text, while
 * PutRequest sends a JSON body and hands back the status code without checking it.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace DORVIREN.MINDASuite.Core.Domain
{
    /// <summary>
    /// Calls the MINDA web API with the signed-in user's bearer token.
    /// </summary>
    public class OAuth2Client
    {
        private readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>
        /// Returns the body of a 200, "204 NoContent - reason" for a 204; throws on any failure.
        /// </summary>
        public string GetRequest(string url, string accessToken)
        {
            using (var response = Send(HttpMethod.Get, url, null, accessToken))
            {
                // The 204 check comes before EnsureSuccessStatusCode, which would accept it, so
                // that the server's reason phrase reaches the caller in place of an empty body.
                if (response.StatusCode == HttpStatusCode.NoContent)
                    return "204 NoContent - " + response.ReasonPhrase;
                response.EnsureSuccessStatusCode();
                using (var reader = new StreamReader(response.Content.ReadAsStream()))
                    return reader.ReadToEnd();
            }
        }

        public HttpStatusCode PutRequest(string url, string json, string accessToken)
        {
            using (var response = Send(HttpMethod.Put, url, new StringContent(json, Encoding.UTF8, "application/json"), accessToken))
                return response.StatusCode;
        }

        private HttpResponseMessage Send(HttpMethod method, string url, HttpContent content, string accessToken)
        {
            // Content is null for GET, so no body is sent.
            var request = new HttpRequestMessage(method, url) { Content = content };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            return _client.Send(request);
        }
    }
}
