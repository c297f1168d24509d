using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Base
{
    public interface ISplitPageController<T1>
    {
        /// <summary>
        /// Builds the list page; onItemSelected runs when an entry is chosen, and forceSinglePage
        /// skips the split layout.
        /// </summary>
        Page GetPrimaryPage(
            Func<T1, Task> onItemSelected = null
            , bool forceSinglePage = false
        );

        Task<bool> OpenSecondaryPage(
            T1 selectedItem
            , bool forceSinglePage = false
        );
    }
}
