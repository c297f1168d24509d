/*
 * Holds the single constant identifier string DebugUniqueID and has no other members.
 */
namespace RenneRen
{
    public class MobileAppDeviceX
    {
        public const string DebugUniqueID = "DEBUG_ID";
    }
}
