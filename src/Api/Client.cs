/*
 * Builds and sends the multipart upload: AddFileToForm adds a stream to the form under a field
 * name, and UploadFile posts the form with a fixed user agent and the bearer token taken from
 * AuthController.ApiToken.
 */
using Recekon.Controllers;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Recekon.Api
{
    /// <summary>
    /// Posts the SIPS files to the web API with the signed-in token.
    /// </summary>
    public class Client
    {
        public void AddFileToForm(StreamContent streamContent, MultipartFormDataContent form, string file, string name)
        {
            form.Add(streamContent, name, Path.GetFileName(file));
        }

        public HttpResponseMessage UploadFile(string uri, MultipartFormDataContent form)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Add("User-Agent", "Recekon");
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AuthController.ApiToken);
                // Result blocks the caller until the reply arrives, and the response comes back
                // whatever its status code. The token is read on each call, so a token set after
                // sign-in is used.
                return client.PostAsync(uri, form).Result;
            }
        }
    }
}
