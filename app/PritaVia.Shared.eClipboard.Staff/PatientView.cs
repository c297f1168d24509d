using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
	public partial class PatientView {
		///<summary>Loads the layout, then gives each section's list the row template that the view's pieces build; tapping an
		///appointment row opens it through the view model.</summary>
		public PatientView() {
			InitializeComponent();
			BindableLayout.SetItemTemplate(_appointmentList,new DataTemplate(() => {
				View row=CreateProcedureTemplateView();
				TapGestureRecognizer tap=new TapGestureRecognizer();
				tap.SetBinding(TapGestureRecognizer.CommandProperty,new Binding("BindingContext.AppointmentSelectedCommand",source:this));
				tap.SetBinding(TapGestureRecognizer.CommandParameterProperty,".");
				row.GestureRecognizers.Add(tap);
				return row;
			}));
			BindableLayout.SetItemTemplate(_allergyList,CreateAllergyTemplate());
			BindableLayout.SetItemTemplate(_prescriptionList,new DataTemplate(LoadDataTemplate));
		}
	}
}
