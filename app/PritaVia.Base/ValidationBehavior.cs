using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>Checks one property (PropertyName) of the element that it is attached to with the validators in ListValidators, while DoValidate
	///is true. It joins the page's ValidationGroupBehavior set as Group, which checks all of its behaviors when the page validates; after that
	///first check it checks again each time the property changes.</summary>
	public class ValidationBehavior : BindableBehavior<VisualElement>, IValidity {
		public static readonly BindableProperty PropertyNameProperty=BindableProperty.Create(nameof(PropertyName),typeof(string),typeof(ValidationBehavior),null);
		public static readonly BindableProperty DoValidateProperty=BindableProperty.Create(nameof(DoValidate),typeof(bool),typeof(ValidationBehavior),true,
			propertyChanged:(bindable,oldValue,newValue) => {
				if(!(bool)newValue) {
					((ValidationBehavior)bindable).ClearValidation();
				}
			});
		public static readonly BindableProperty GroupProperty=BindableProperty.Create(nameof(Group),typeof(ValidationGroupBehavior),typeof(ValidationBehavior),null,BindingMode.TwoWay,
			propertyChanged:(bindable,oldValue,newValue) => {
				((ValidationGroupBehavior)oldValue)?.Remove((ValidationBehavior)bindable);
				((ValidationGroupBehavior)newValue)?.Add((ValidationBehavior)bindable);
			});
		public static readonly BindableProperty IsValidProperty=BindableProperty.Create(nameof(IsValid),typeof(bool),typeof(ValidationBehavior),true,BindingMode.OneWayToSource);
		public static readonly BindableProperty ErrorMessageProperty=BindableProperty.Create(nameof(ErrorMessage),typeof(string),typeof(ValidationBehavior),null,BindingMode.OneWayToSource);

		private bool _hasValidated;

		public string PropertyName {
			get { return (string)GetValue(PropertyNameProperty); }
			set { SetValue(PropertyNameProperty,value); }
		}

		public bool DoValidate {
			get { return (bool)GetValue(DoValidateProperty); }
			set { SetValue(DoValidateProperty,value); }
		}

		public ValidationGroupBehavior Group {
			get { return (ValidationGroupBehavior)GetValue(GroupProperty); }
			set { SetValue(GroupProperty,value); }
		}

		public bool IsValid {
			get { return (bool)GetValue(IsValidProperty); }
			set { SetValue(IsValidProperty,value); }
		}

		///<summary>The message of the first validator that failed, null while valid.</summary>
		public string ErrorMessage {
			get { return (string)GetValue(ErrorMessageProperty); }
			set { SetValue(ErrorMessageProperty,value); }
		}

		///<summary>Shows the error on the element when set.</summary>
		public IErrorStyle ErrorStyle { get; set; }

		public IList<IValidator> ListValidators { get; }=new List<IValidator>();

		///<summary>Whether the element and the elements that hold it are visible; a hidden field is not checked.</summary>
		public bool IsViewVisible {
			get {
				Element element=AssociatedObject;
				while(element!=null) {
					if(element is VisualElement visualElement && !visualElement.IsVisible) {
						return false;
					}
					element=element.Parent;
				}
				return AssociatedObject!=null;
			}
		}

		protected override void OnAttachedTo(VisualElement bindable) {
			base.OnAttachedTo(bindable);
			bindable.PropertyChanged+=OnElementPropertyChanged;
		}

		protected override void OnDetachingFrom(VisualElement bindable) {
			bindable.PropertyChanged-=OnElementPropertyChanged;
			Group?.Remove(this);
			base.OnDetachingFrom(bindable);
		}

		private void OnElementPropertyChanged(object sender,PropertyChangedEventArgs e) {
			if(_hasValidated && e.PropertyName==PropertyName) {
				Validate();
			}
		}

		///<summary>Runs the validators on the property's value and returns whether all pass. Passes without checking while DoValidate is false.</summary>
		public bool Validate() {
			_hasValidated=true;
			IValidator validatorFailed=null;
			if(DoValidate) {
				object value=AssociatedObject?.GetType().GetRuntimeProperty(PropertyName)?.GetValue(AssociatedObject);
				validatorFailed=ListValidators.FirstOrDefault(x => !x.IsValid(value));
			}
			IsValid=(validatorFailed==null);
			ErrorMessage=validatorFailed?.ErrorMessage;
			if(AssociatedObject is View view && ErrorStyle!=null) {
				if(IsValid) {
					ErrorStyle.RemoveError(view);
				}
				else {
					ErrorStyle.ShowError(view,ErrorMessage);
				}
			}
			return IsValid;
		}

		///<summary>Forgets the last check: valid, no error shown, and no checks on change until the next Validate.</summary>
		public void ClearValidation() {
			_hasValidated=false;
			IsValid=true;
			ErrorMessage=null;
			if(AssociatedObject is View view) {
				ErrorStyle?.RemoveError(view);
			}
		}
	}
}
