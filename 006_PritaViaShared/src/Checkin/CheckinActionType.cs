/*
 * Names the two check-in actions as constants: Sheet and PatientPhoto.
 */
namespace PritaVia.Shared.Checkin{
    public enum CheckinActionType{
        Sheet,
        PatientPhoto
    }
}
