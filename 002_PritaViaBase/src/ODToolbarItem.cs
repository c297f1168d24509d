/*
 * Wraps another toolbar item so callers can check whether it carries an icon.
 */
using Xamarin.Forms;
namespace PritaVia.Base
{
    public class ODToolbarItem : ToolbarItem
    {
        public bool ShowIcon
        {
            get
            {
                // False when no item is wrapped, because the null-conditional then yields null.
                return ((MenuItem)item)?.IconImageSource != null;
            }
        }

        public ToolbarItem item { get; set; }

        public ODToolbarItem(ToolbarItem x)
        {
            
            item = x;
            
        }
    }
}
