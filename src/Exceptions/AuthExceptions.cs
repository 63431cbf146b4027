/*
 * Exceptions that carry the cause of a failed login or upload. AuthExceptions holds a TypeCallBack
 * that BackgroundWorkerController passes straight to the UI, and its parameterless constructor
 * uses the LoginFail resource as its message.
 */
using Recekon.Properties;
using Recekon.Utils;
using System;

namespace Recekon.Exceptions
{
    public class AuthExceptions : Exception
    {
        /// <summary>
        /// Private; the message constructors also hand the text to Exception.Message.
        /// </summary>
        string message { get; set; }
        public Const.TypeCallBack typeCallBack { get; set; }

        public AuthExceptions(string message) : base(message)
        {
            this.message = message;
        }

        public AuthExceptions() : base(Resources.LoginFail)
        {
            this.message = Resources.LoginFail;
        }

        /// <summary>
        /// Keeps the default Exception message; the callback kind is the payload. This is the only
        /// constructor that sets typeCallBack.
        /// </summary>
        public AuthExceptions(Const.TypeCallBack typeCallBack)
        {
            this.typeCallBack = typeCallBack;
        }
    }

    public class UploadExceptions : Exception
    {
        public string message { get; set; }
        public string code { get; set; }

        public UploadExceptions(string message) : base(message)
        {
            this.message = message;
        }

        /// <summary>
        /// Chains to the message constructor, then adds code.
        /// </summary>
        public UploadExceptions(string message, string code) : this(message)
        {
            this.message = message;
            this.code = code;
        }

        public UploadExceptions() : base(Resources.UploadException)
        {
            this.message = Resources.UploadException;
        }
    }
}
