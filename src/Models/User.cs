/*
 * Login credentials. ToString builds the JSON login body, and JsonConvert.ToString quotes and
 * escapes each value, so a quote inside the password still gives valid JSON.
 */
using Newtonsoft.Json;

namespace Recekon.Models
{
    public class User
    {
        public string phoneNumber { get; set; }

        public string password { get; set; }

       public User(string phoneNumber, string password)
        {
            this.phoneNumber = phoneNumber;
            this.password = password;
        }

        public override string ToString()
        {
            return "{\"login_from_recekon\": true, \"phone_number\": " + JsonConvert.ToString(phoneNumber) + ",\"password\": " + JsonConvert.ToString(password) + "}";
        }

    }
}
