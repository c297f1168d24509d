/*
 * Nested template helpers for AppointmentListView: HiddenItemTemplate builds an invisible Label
 * with its own name scope, and this part of EmptyTemplateLoader holds parentValues and a root
 * reference.
 */
using Lottie.Forms;
using PritaVia.Base;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PritaVia.Shared.Controls
{
	public partial class AppointmentListView : ContentViewBase
	{		
		private sealed class HiddenItemTemplate
		{
			internal object[] parentValues;

			internal AppointmentListView root;

			public HiddenItemTemplate()
			{
			
			}

			internal object LoadDataTemplate()
			{
				Label label = new Label();
				// Gives the label its own name scope, so names registered beneath it are kept
				// apart from the list view's scope.
				NameScope.SetNameScope(label, new NameScope());
				label.IsVisible = false;
				return label;
			}
		}

		private sealed partial class EmptyTemplateLoader
		{
			internal object[] parentValues;

			internal AppointmentListView root;

			public EmptyTemplateLoader()
			{
			}
		}
	}
}
