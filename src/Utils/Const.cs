namespace Recekon.Utils
{
    public class Const
    {
        /// <summary>
        /// Raised with each release; Sentry\Config.txt holding a lower value makes
        /// CheckVersionUpgrade restore the folder settings.
        /// </summary>
        public const int VERSION_CODE = 1;

        /// <summary>
        /// What the controllers report to the windows. LOGIN_FAIL comes first: it is the default that
        /// message-only AuthExceptions carry.
        /// </summary>
        public enum TypeCallBack
        {
            LOGIN_FAIL,
            LOGIN_SUCCESS,
            ACCOUNT_TERMINATED,
            ACCOUNT_IP_LOCKED,
            API_UNAVAILABLE,
            AUTO_LOGOUT,
            OPEN_LOGIN_WINDOW,
            OPEN_SETTING_WINDOW,
            SCAN_SUCCESS,
            SCAN_FAIL
        }
    }
}
