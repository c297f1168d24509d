/*
 * One choice in a selectable list; its selection state is mutable.
 */
namespace RenneRen
{
    public class ReportParamOption
    {
        public long Key { get; set; }

        public bool IsSelected { get; set; }

        public string UiLabel { get; set; }
    }
}
