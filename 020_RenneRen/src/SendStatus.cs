/*
 * Outcome of a send: success, pending, or one of two failure kinds.
 */
namespace RenneRen
{
    public enum SendStatus
    {
        Success = 0,
        FailedNoInternet = 1,
        Pending = 2,
        Failed = 3,
    }
}
