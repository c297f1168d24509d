using PritaVia.Base;
using PritaVia.Base.Controls;
using PritaVia.CustomImage;
using PritaVia.Forms.Pages.Staff.Chart;
using PritaVia.Shared.Helpers;
using PritaVia.Shared.Pages.Staff;
using PritaVia.Shared.Pages.Staff.TxPlanModule;
using PritaVia.Shared.Pages.Staff.TxPlanModule.Helpers;
using WeldaNex;
using System.Drawing;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Timer = Xamarin.Forms.Internals.Timer;
using XColor = Xamarin.Forms.Color;

namespace PritaVia.Shared.Pages.Staff
{
    public partial class TpRowGroupTemplate : ContentViewBase
    {
    }
}
