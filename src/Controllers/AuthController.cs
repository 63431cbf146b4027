/*
 * Signs the app in against the login endpoint and keeps the resulting API token and password in
 * two places: static fields, and two files beside the executable encrypted with Windows data
 * protection for the local machine. Login posts the user's JSON, turns failure statuses into
 * AuthExceptions, then builds the Pharmacy from the reply and saves the token and password.
 * GetApiToken and GetPassword read those files back at start-up and return false when a file is
 * missing or will not decrypt. Logout deletes both files and blanks the fields. Other classes read
 * ApiToken and Password directly, so these are empty until a login or a successful read.
 */
using log4net;
using log4net.Config;
using Recekon.Exceptions;
using Recekon.Models;
using Recekon.Properties;
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography; // byte[] -> protect () -> file 
using System.Text;
using System.Windows;
using System.Windows.Forms;


namespace Recekon.Controllers
{
    public class AuthController
    {
        /// <summary>
        /// Shared by every instance; empty until Login, SaveApiToken or a successful GetApiToken
        /// sets it.
        /// </summary>
        public static string ApiToken = "";
        /// <summary>
        /// The upload worker reads this and sends it with each file, so it must be loaded before
        /// uploads start.
        /// </summary>
        public static string Password = "";
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public AuthController()
        {
            // Loads the log4net configuration; each new instance runs it again.
            XmlConfigurator.Configure();
        }

        /// <summary>
        /// Blocks the calling thread, here the login worker, because it waits on Result. A 403 or
        /// 400 gives ACCOUNT_TERMINATED, a 429 gives ACCOUNT_IP_LOCKED, a 401 gives LOGIN_FAIL, and
        /// any other non-success code, such as 500, gives API_UNAVAILABLE. A success reply that
        /// lacks id, pharmacy or api_token fails with an exception that is not an AuthExceptions.
        /// </summary>
        public Pharmacy Login(User user)
        {
            log.Debug("Login with" + user.phoneNumber);
            HttpClient client = new HttpClient();
            var requestContent = new StringContent(user.ToString(), System.Text.Encoding.UTF8, "application/json");
            client.DefaultRequestHeaders.Add("User-Agent", "Recekon");
            HttpResponseMessage response = client.PostAsync(Settings.Default.UriLogin, requestContent).Result;
            log.Debug("login status: " + response.StatusCode.ToString());
            if (response.StatusCode == System.Net.HttpStatusCode.Forbidden || response.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                throw new AuthExceptions(Utils.Const.TypeCallBack.ACCOUNT_TERMINATED);
            } else if ((int)response.StatusCode == 429)
            {
                throw new AuthExceptions(Utils.Const.TypeCallBack.ACCOUNT_IP_LOCKED);
            } else if (!response.IsSuccessStatusCode)
            {
                throw new AuthExceptions(response.StatusCode == System.Net.HttpStatusCode.Unauthorized ? Utils.Const.TypeCallBack.LOGIN_FAIL : Utils.Const.TypeCallBack.API_UNAVAILABLE);
            }
            // Parsed after the status checks, so an error answer whose body is not JSON still gets
            // its own TypeCallBack.
            var json = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);
            // The id comes from the top level of the reply, while the name and phone number come
            // from the nested pharmacy object.
            Pharmacy pharmacy = new Pharmacy((int)json["id"], json["pharmacy"]["name"].ToString(), json["pharmacy"]["phone_number"].ToString());
            // Both saves only log a file error, so the login still succeeds and the static fields
            // are still set even if nothing reaches disk.
            SaveApiToken(json["api_token"].ToString());
            SavePassword(user.password);

            return pharmacy;
        }

        public void SavePassword(string pass)
        {
            try
            {
                // Set first, so this run keeps the sign-in even when the file cannot be written.
                Password = pass;
                // UTF-8, so a password with non-ASCII characters reads back whole.
                byte[] passwordBytes = Encoding.UTF8.GetBytes(pass);
                // Create replaces the file, since GetPassword decrypts the whole file length.
                FileStream writeStream = new FileStream(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Data2.dat", FileMode.Create);
                // Null entropy, so decrypting needs only the same machine scope and no extra
                // secret.
                EncryptDataToStream(passwordBytes, null, DataProtectionScope.LocalMachine, writeStream);
                writeStream.Close();
            }
            catch (Exception ex)
            {
                log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Returns true only when the file opens and decrypts. A missing file, or data that
        /// Unprotect rejects, returns false and leaves Password as it was.
        /// </summary>
        public bool GetPassword()
        {
            try
            {
                using (FileStream readStream = new FileStream(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Data2.dat", FileMode.Open))
                {
                    // Reads the whole file as one protected blob, which matches the single blob
                    // that EncryptDataToStream writes.
                    var data = DecryptDataFromStream(null, DataProtectionScope.LocalMachine, readStream, (int)readStream.Length);
                    Password = Encoding.UTF8.GetString(data);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }

        }

        public void SaveApiToken(string token)
        {
            try
            {
                ApiToken = token;
                // Stored as ASCII bytes; GetApiToken decodes with ASCII to match.
                byte[] tokenBytes = Encoding.ASCII.GetBytes(token);
                FileStream writeStream = new FileStream(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Data.dat", FileMode.Create);
                EncryptDataToStream(tokenBytes, null, DataProtectionScope.LocalMachine, writeStream);
                writeStream.Close();
            }
            catch (Exception ex)
            {
                log.Error(ex.ToString());
            }
        }

        public bool GetApiToken()
        {
            try
            {
                using (FileStream readStream = new FileStream(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Data.dat", FileMode.Open))
                {
                    var data = DecryptDataFromStream(null, DataProtectionScope.LocalMachine, readStream, (int)readStream.Length);
                    ApiToken = Encoding.ASCII.GetString(data);
                    return true;
                }
            }
            catch (Exception)
            {
               return false;
            }
            
        }

        /// <summary>
        /// Protects Buffer in one call and writes the whole blob. Returns the number of bytes
        /// written, or 0 when the stream cannot be written, in which case nothing is written.
        /// </summary>
        public int EncryptDataToStream(byte[] Buffer, byte[] Entropy, DataProtectionScope Scope, Stream S)
        {
            int Length = 0;
            byte[] ProtectedData = System.Security.Cryptography.ProtectedData.Protect(Buffer, Entropy, Scope);
            if (S.CanWrite && ProtectedData != null)
            {
                S.Write(ProtectedData, 0, ProtectedData.Length);
                Length = ProtectedData.Length;
            }

            return Length;

        }

        /// <summary>
        /// Reads Length bytes into one buffer and unprotects them. Entropy and Scope must match the
        /// values used when writing, or Unprotect throws a CryptographicException. A stream that
        /// cannot be read throws IOException.
        /// </summary>
        public byte[] DecryptDataFromStream(byte[] Entropy, DataProtectionScope Scope, Stream S, int Length)
        {
            byte[] Buffer = new byte[Length];
            byte[] UnprotectedData;

            if (S.CanRead)
            {
                S.Read(Buffer, 0, Length);
                UnprotectedData = ProtectedData.Unprotect(Buffer, Entropy, Scope);
            }
            else
            {
                throw new IOException("Could not read the stream.");
            }

            return UnprotectedData;
        }

        /// <summary>
        /// Clears the stored pharmacy, then deletes both credential files, then blanks the fields.
        /// A failure at any step skips the steps after it and is only logged; for example, if Save
        /// throws, the files and fields keep their values.
        /// </summary>
        public void Logout()
        {
            try
            {
                Settings.Default.Pharmacy = "";
                Settings.Default.Save();
                File.Delete(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Data.dat");
                File.Delete(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Data2.dat");
                ApiToken = "";
                Password = "";
            }
            catch (Exception e)
            {
                Controller.log.Error(e);
            }
        }
    }
}
