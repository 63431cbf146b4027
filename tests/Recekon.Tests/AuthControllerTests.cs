/*
 * Tests AuthController against faked API replies. AnswerOnce points the login URI at a one-shot
 * HttpListener and hands back the request body it received. The tests share AuthController's
 * static ApiToken and Password and its stored values, so several tests clear the statics before
 * reading back through a new AuthController.
 */
using Recekon.Controllers;
using Recekon.Exceptions;
using Recekon.Models;
using Recekon.Properties;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using static Recekon.Utils.Const;

namespace Recekon.Tests
{
    /// <summary>
    /// Sign-in, remembered sign-in and log out, against a listener on loopback that answers one
    /// request.
    /// </summary>
    public class AuthControllerTests
    {
        private const string SignedIn = "{\"id\": 7, \"api_token\": \"token-7\", \"pharmacy\": {\"name\": \"さくら薬局\", \"phone_number\": \"0312345678\"}}";

        private static Task<string> AnswerOnce(int status, string body)
        {
            // Port 0 makes the system pick a free port. The probe is stopped so that HttpListener
            // can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            // The indexer is used because the UriLogin property is read-only. It points sign-in
            // requests at this listener.
            Settings.Default["UriLogin"] = "http://localhost:" + port + "/";
            return Task.Run(() =>
            {
                // GetContext blocks the worker thread until one request arrives. The listener
                // stops after that single answer, so a second request in the same test finds no
                // server.
                var context = listener.GetContext();
                string request = new StreamReader(context.Request.InputStream).ReadToEnd();
                byte[] answer = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
                listener.Stop();
                return request;
            });
        }

        [Fact]
        public async Task LoginReturnsThePharmacyAndRemembersTokenAndPassword()
        {
            // The listener is already listening when AnswerOnce returns. Awaiting the task later
            // gives the request body that Login sent.
            var request = AnswerOnce(200, SignedIn);

            Pharmacy pharmacy = new AuthController().Login(new User("0312345678", "secret"));

            Assert.Contains("\"phone_number\": \"0312345678\"", await request);
            Assert.Equal(7, pharmacy.id);
            Assert.Equal("さくら薬局", pharmacy.name);
            // Clearing the statics and reading back through a new AuthController shows that the
            // token and password were stored, not just held in memory.
            AuthController.ApiToken = AuthController.Password = "";
            var restarted = new AuthController();
            Assert.True(restarted.GetApiToken() && restarted.GetPassword());
            Assert.Equal("token-7", AuthController.ApiToken);
            Assert.Equal("secret", AuthController.Password);
        }

        [Fact]
        public void LoginKeepsTheSignInForThisRunWhenTheFilesCannotBeWritten()
        {
            string folder = Path.GetDirectoryName(typeof(AuthController).Assembly.Location);
            // Files left by earlier tests are deleted first, so a folder can be created at each
            // path.
            File.Delete(folder + "\\Data.dat");
            File.Delete(folder + "\\Data2.dat");
            // A folder in each file's place makes writing it fail, as in a read-only program folder.
            Directory.CreateDirectory(folder + "\\Data.dat");
            Directory.CreateDirectory(folder + "\\Data2.dat");
            AuthController.ApiToken = AuthController.Password = "";
            try
            {
                AnswerOnce(200, SignedIn);

                new AuthController().Login(new User("0312345678", "secret"));

                Assert.Equal("token-7", AuthController.ApiToken);
                Assert.Equal("secret", AuthController.Password);
            }
            finally
            {
                // Removes the folders so that later tests can write the files again.
                Directory.Delete(folder + "\\Data.dat");
                Directory.Delete(folder + "\\Data2.dat");
            }
        }

        /// <summary>
        /// Each case gives a reply status, a reply body and the callback that the thrown
        /// AuthExceptions must carry. The 429 and 502 bodies are not JSON, so those cases have no
        /// readable code.
        /// </summary>
        [Theory]
        [InlineData(400, "{\"code\": \"terminated\"}", TypeCallBack.ACCOUNT_TERMINATED)]
        [InlineData(403, "{\"code\": \"terminated\"}", TypeCallBack.ACCOUNT_TERMINATED)]
        [InlineData(429, "Too Many Requests", TypeCallBack.ACCOUNT_IP_LOCKED)]
        [InlineData(401, "{\"code\": \"login_fail\"}", TypeCallBack.LOGIN_FAIL)]
        [InlineData(502, "<html>Bad Gateway</html>", TypeCallBack.API_UNAVAILABLE)]
        public void RefusedLoginThrowsItsCallBackAndKeepsTheStoredToken(int status, string body, TypeCallBack expected)
        {
            var authController = new AuthController();
            // Saved before the refused sign-in. The end of the test reads it back through a new
            // AuthController to show that the refusal left it in place.
            authController.SaveApiToken("stored-token");
            AnswerOnce(status, body);

            var exception = Assert.Throws<AuthExceptions>(() => authController.Login(new User("0312345678", "wrong")));

            Assert.Equal(expected, exception.typeCallBack);
            AuthController.ApiToken = "";
            Assert.True(new AuthController().GetApiToken());
            Assert.Equal("stored-token", AuthController.ApiToken);
        }

        [Fact]
        public void StoredValuesReadBackWholeAfterAShorterOneIsWrittenOverThem()
        {
            var authController = new AuthController();
            // Long values are written first and shorter ones over them. Reading back exactly 薬局
            // and short shows that no tail of the longer value is left, and the Japanese password
            // checks non-ASCII text.
            authController.SavePassword("長いパスワード-long-password");
            authController.SaveApiToken("a-long-long-long-token");
            authController.SavePassword("薬局");
            authController.SaveApiToken("short");

            Assert.True(authController.GetPassword() && authController.GetApiToken());
            Assert.Equal("薬局", AuthController.Password);
            Assert.Equal("short", AuthController.ApiToken);
        }

        [Fact]
        public void LogoutForgetsTheSignIn()
        {
            var authController = new AuthController();
            authController.SaveApiToken("token");
            authController.SavePassword("secret");
            // Given a value so the test can see Logout empty it.
            Settings.Default.Pharmacy = "{\"id\": 7}";

            authController.Logout();

            Assert.Equal("", AuthController.ApiToken);
            Assert.Equal("", AuthController.Password);
            Assert.Equal("", Settings.Default.Pharmacy);
            Assert.False(authController.GetApiToken());
            Assert.False(authController.GetPassword());
        }
    }
}
