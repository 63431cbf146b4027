/*
 * Thrown when no matching SIPS folder is found on any drive, with the ScanException resource as
 * its default message; the class is internal because it has no access modifier.
 */
using System;
using System.Runtime.Serialization;
using Recekon.Properties;

namespace Recekon.Exceptions
{
    class ScanNotFoundExceptions : Exception
    {
        /// <summary>
        /// Private; the constructors also hand the text to Exception.Message.
        /// </summary>
        string message { get; set; }

        public ScanNotFoundExceptions(string message) : base(message)
        {
            this.message = message;
        }

        public ScanNotFoundExceptions() : base(Resources.ScanException)
        {
            this.message = Resources.ScanException;
        }
        public ScanNotFoundExceptions(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Used when the exception is rebuilt from serialized data.
        /// </summary>
        protected ScanNotFoundExceptions(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
