using PritaVia.Base;
using Xamarin.Forms;

// ReSharper disable once CheckNamespace
namespace PritaVia.Shared.Controls
{
	public partial class AppointmentListView : ContentViewBase
	{ }
}
