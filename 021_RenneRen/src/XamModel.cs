/*
 * Empty base class for the record types here, such as SheetX; it adds no members.
 */
namespace RenneRen
{
    public class XamModel
    {
        public XamModel()
        {

        }
    }
}
