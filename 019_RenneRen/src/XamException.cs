using System;
using Newtonsoft.Json;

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

        /// <summary>
        /// Also names the action that the error is logged under, and the clinic and patient it concerns.
        /// Errors that the server sends back are read through this one.
        /// </summary>
        [JsonConstructor]
        public XamException(string message, EServiceLogEnumX.eServiceAction eServiceAction, long clinicNum = 0, long patNum = 0) : base(message)
        {
            EServiceActionUsed = eServiceAction;
            ClinicNum = clinicNum;
            PatNum = patNum;
        }

        public XamException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public XamException(string message, Exception innerException, EServiceLogEnumX.eServiceAction eServiceAction, long clinicNum = 0, long patNum = 0) : base(message, innerException)
        {
            EServiceActionUsed = eServiceAction;
            ClinicNum = clinicNum;
            PatNum = patNum;
        }

        public EServiceLogEnumX.eServiceAction EServiceActionUsed { get; set; }
        public long ClinicNum { get; set; }
        public long PatNum { get; set; }
    }
}
