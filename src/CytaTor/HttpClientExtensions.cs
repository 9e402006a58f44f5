/*
 * Adds an HttpClient extension that sets a bearer token for authorization.
 */
using System.Net.Http;
using System.Net.Http.Headers;

namespace CytaTor
{
    public static class HttpClientExtensions
    {
        public static void SetBearerToken(this HttpClient client, string token)
        {
            // The header is set on the client's defaults, so it replaces any earlier value and
            // goes with every later request from this client.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }
    }
}
