/*
 * Registers two float bindable properties on the perio exam overview page, FrameHeight defaulting
 * to 30 and FrameWidth to 20, both binding two-way by default.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff.Charting;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    public partial class PerioExamOverviewPage : PageBase
    {
        /// <summary>
        /// The default is written as a float literal so it matches the float type declared for the
        /// property.
        /// </summary>
        public static BindableProperty FrameHeightProperty = BindableProperty.Create(nameof(FrameHeight), typeof(float), typeof(PerioExamOverviewPage), 30.0f, BindingMode.TwoWay);
        public static BindableProperty FrameWidthProperty = BindableProperty.Create(nameof(FrameWidth), typeof(float), typeof(PerioExamOverviewPage), 20.0f, BindingMode.TwoWay);
    }
}
