/*
 * Adds the patient view's header and sections in code, once, on the first PatientViewVM it is
 * bound to. A name label and a row of action buttons go above the XAML's content, and each
 * collapsible section gets a bold title over a list of its items.
 */
using PritaVia.Base;
using Xamarin.Forms;

namespace PritaVia.Shared.MobileWeb {
	///<summary>The rest of the older patient view, which no part holds: the patient's name and the actions of its view model (call, text, email,
	///eRx, edit) above the three sections that the XAML names, each a header that opens the patient's appointments (the XAML's
	///AppointmentItemTemplate; a tap opens the appointment), allergies (CreateAllergyTemplate) or prescriptions.</summary>
	public partial class PatientView {
		/// <summary>
		/// Set once the layout is added, so a later binding context does not insert the name and
		/// buttons a second time.
		/// </summary>
		private bool _isBuilt;

		protected override void OnBindingContextChanged() {
			base.OnBindingContextChanged();
			if(_isBuilt || !(BindingContext is PatientViewVM vm)) {
				return;
			}
			_isBuilt=true;
			// Content must be the XAML's StackLayout; inserting at 0 and then 1 puts the name
			// first and the buttons second, above its existing children.
			StackLayout stackLayout=(StackLayout)Content;
			Label labelName=new Label { FontSize=Device.GetNamedSize(NamedSize.Large,typeof(Label)) };
			labelName.SetBinding(Label.TextProperty,new Binding(nameof(PatientViewVM.SelectedItem),converter:new PatientNameDisplayConverter()));
			stackLayout.Children.Insert(0,labelName);
			StackLayout stackActions=new StackLayout { Orientation=StackOrientation.Horizontal };
			stackActions.Children.Add(ActionButton("Call",nameof(PatientViewVM.PhoneTappedCommand),null));
			stackActions.Children.Add(ActionButton("Text",nameof(PatientViewVM.TextTappedCommand),nameof(PatientViewVM.CanTextPatient)));
			stackActions.Children.Add(ActionButton("Email",nameof(PatientViewVM.EmailTappedCommand),null));
			stackActions.Children.Add(ActionButton("eRx",nameof(PatientViewVM.ErxTappedCommand),nameof(PatientViewVM.IsErxEnabled)));
			stackActions.Children.Add(ActionButton("Edit",nameof(PatientViewVM.EditPatientCommand),null));
			stackLayout.Children.Insert(1,stackActions);
			DataTemplate templateAppointment=(DataTemplate)Resources["AppointmentItemTemplate"];
			SetSection(_appointmentCollapsableView,"Appointments","PatientInfo.ListAppointments",new DataTemplate(() => {
				View view=(View)templateAppointment.CreateContent();
				// The command is read from vm when the row is created, not bound, so each row uses
				// the command of the view model present then; the parameter "." passes the row's
				// own item, the appointment.
				TapGestureRecognizer tap=new TapGestureRecognizer { Command=vm.AppointmentSelectedCommand };
				tap.SetBinding(TapGestureRecognizer.CommandParameterProperty,".");
				view.GestureRecognizers.Add(tap);
				return view;
			}));
			SetSection(_allergyCollapsableView,"Allergies","PatientInfo.ListAllergies",CreateAllergyTemplate());
			SetSection(_prescriptionCollapsableView,"Prescriptions","PatientInfo.ListPrescriptions",new DataTemplate(() => {
				Label labelDrug=new Label { TextColor=GetLabelDarkColor() };
				labelDrug.SetBinding(Label.TextProperty,"DrugName");
				return labelDrug;
			}));
		}

		/// <summary>
		/// With a null isVisible the button is always shown; otherwise its visibility follows the
		/// named bool of the view model.
		/// </summary>
		private static Button ActionButton(string text,string command,string isVisible) {
			Button button=new Button { Text=text };
			button.SetBinding(Button.CommandProperty,command);
			if(isVisible!=null) {
				button.SetBinding(IsVisibleProperty,isVisible);
			}
			return button;
		}

		private static void SetSection(ODCollapsableView collapsableView,string title,string pathItems,DataTemplate template) {
			collapsableView.HeaderView=new Label { Text=title,FontAttributes=FontAttributes.Bold,Padding=new Thickness(0,8) };
			StackLayout stackItems=new StackLayout();
			BindableLayout.SetItemTemplate(stackItems,template);
			// The path is read from the stack's binding context, such as
			// PatientInfo.ListAppointments; BindableLayout then adds one child per item, built
			// from the template.
			stackItems.SetBinding(BindableLayout.ItemsSourceProperty,pathItems);
			collapsableView.CollapsedView=stackItems;
		}
	}
}
