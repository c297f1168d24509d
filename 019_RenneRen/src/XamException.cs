using System;

namespace RenneRen
{
    public class XamException : Exception
    {
        /// <summary>
        /// Carries only a message.
        /// </summary>
        public XamException(string message) : base(message)
        {
        }
    }
}
