/*
 * Reports whether a device is valid, which check-in options it allows, a completion message and
 * its device number.
 */
namespace RenneRen
{
    public class ValidationResultX : XamModel
    {
        public bool IsDeviceValid;
        public bool AllowSelfCheckin;
        public string MessageComplete;
        public bool AllowPatientPicture;
        public bool DoGetFormsOnCheckin;
        public long MobileAppDeviceNum;
    }
}
