/*
 * Shows one patient's details in a Xamarin.Forms view. Its public properties read from a
 * PatientModel once one exists, and from their own backing fields before that. DoLaunchLoad and
 * Refresh both fill the model by patient number, taking that number from CurPatNum before the
 * model is touched. Refresh then makes the model the binding context and rebuilds the XAML
 * content. Prescription rows are built in code with bindings, and their colors and converter come
 * from GetResource, which searches this view's resources before the application's.
 */
using PritaVia.Base;
using Newtonsoft.Json;
using WeldaNex;
using Plugin.Media;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static PritaVia.Base.ContentViewBase;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientView : ContentViewBase {
		public PatientView() : base() {
			InitializeComponent();
			hasLaunchLoaded=false;
		}

		private DefaultDataContext PatdataContext=new DefaultDataContext();
		private PatientModel Model = null;
		private bool hasLaunchLoaded;
		private long _curPatNum;
		/// <summary>
		/// Before a model exists this returns the stored value. Afterwards it returns the loaded
		/// patient's number, so a value set later is stored but not read back.
		/// </summary>
		public long CurPatNum {
			get {
				if(Model==null) {
					return _curPatNum;
				}
				else {
					return Model.CurPatient.PatNum;
				}
			}
			set {
				_curPatNum=value;
			}
		}
		private Patient _curPat;
		public Patient CurPat {
			get {
				if(Model==null) {
					return _curPat;
				}
				else {
					return Model.CurPatient;
				}
			}
			set {
				_curPat=value;
			}
		}
		private List<PatPlan> _patPlansForPatient=new List<PatPlan>();
		public List<PatPlan> PatPlansForPatient {
			get {
				if(Model==null) {
					return _patPlansForPatient;
				}
				else {
					return Model.PatientPlanList;
				}
			}
		}
		private List<Family> _famList=null;
		public List<Family> FamList {
			get {
				if(Model==null) {
					return _famList;
				}
				else {
					return Model.FamList;
				}
			}
			set {
				_famList=value;
			}
		}
		private List<Patient> _familyGuarantors = null;
		public List<Patient> FamilyGuarantors {
			get {
				if(Model==null) {
					return _familyGuarantors;
				}
				else {
					return Model.FamilyGuarantors;
				}
			}
			set {
				_familyGuarantors=value;
			}
		}

		public override void DoLaunchLoad() {
			// The number is read before Model is replaced, so it is either the stored value or the
			// previous model's patient. With zero, the new model is left unloaded.
			long patNum=CurPatNum;
			Model=new PatientModel();
			if(patNum!=0) {
				Model.Load(patNum);
			}
		}

		/// <summary>
		/// Unlike DoLaunchLoad, this loads even when the number is zero. It also keeps an existing
		/// model and reloads it with that model's own current patient number.
		/// </summary>
		public override void Refresh() {
			long patNum=CurPatNum;
			if(Model==null) {
				Model=new PatientModel();
			}
			Model.Load(patNum);
			hasLaunchLoaded=true;
			this.BindingContext=Model;
			InitializeComponent();
		}

		///<summary>Builds one prescription row: the start date in the first column, then the drug name and the dispense amount.</summary>
		private View LoadPrescriptionRow() {
			Grid gridRow=new Grid();
			gridRow.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
			// Column 0 holds the date at a fixed 125 units, and column 1 takes all the remaining
			// width.
			gridRow.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(125) });
			gridRow.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
			Label labelDateStart=new Label();
			// These bindings carry only property paths, so they resolve against whatever binding
			// context the row inherits from where it is placed.
			labelDateStart.SetBinding(Label.TextProperty,new Binding("RxDateStart",converter:(IValueConverter)GetResource("ToShortDateConverter")));
			labelDateStart.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
			labelDateStart.TextColor=(Color)GetResource("colorLabelDark");
			labelDateStart.HorizontalTextAlignment=TextAlignment.Start;
			labelDateStart.VerticalTextAlignment=TextAlignment.Center;
			gridRow.Children.Add(labelDateStart,0,0);
			Label labelDrug=new Label();
			labelDrug.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
			labelDrug.TextColor=(Color)GetResource("colorLabelDark");
			labelDrug.HorizontalTextAlignment=TextAlignment.Start;
			labelDrug.VerticalTextAlignment=TextAlignment.Center;
			FormattedString formattedDrug=new FormattedString();
			Span spanDrugName=new Span();
			spanDrugName.SetBinding(Span.TextProperty,new Binding("DrugName"));
			spanDrugName.TextColor=(Color)GetResource("colorLabelDark");
			formattedDrug.Spans.Add(spanDrugName);
			Span spanSeparator=new Span { Text=", " };
			spanSeparator.TextColor=(Color)GetResource("colorLabelDark");
			formattedDrug.Spans.Add(spanSeparator);
			Span spanDispenseAmount=new Span();
			spanDispenseAmount.SetBinding(Span.TextProperty,new Binding("DispenseAmount"));
			spanDispenseAmount.TextColor=(Color)GetResource("colorLabelDark");
			formattedDrug.Spans.Add(spanDispenseAmount);
			labelDrug.FormattedText=formattedDrug;
			gridRow.Children.Add(labelDrug,1,0);
			return gridRow;
		}

		private object GetResource(string key) {
			// This view's own dictionary is searched first, so a local key overrides an
			// application-wide key of the same name.
			if(Resources.TryGetValue(key,out object value)) {
				return value;
			}
			return Application.Current.Resources[key];
		}
	}
}
