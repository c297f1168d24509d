/*
 * Contract taking any object and an optional flag (default false), returning bool.
 */
namespace RenneRen
{
    public interface IRepairXamModelFKs
    {
        bool RepairForeignKeys(object objectCur, bool isForSignalProcessing = false);
    }
}
