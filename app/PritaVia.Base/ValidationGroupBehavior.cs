using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>The validation group of a page (PageBase, PopupPageBase): the fields' ValidationBehaviors join it, and the page's view model
	///checks them all at once through AllValid.</summary>
	public class ValidationGroupBehavior : Behavior<VisualElement>, IGroupValidator {
		public List<ValidationBehavior> ListBehaviorsInGroup { get; }=new List<ValidationBehavior>();

		public void Add(ValidationBehavior validationBehavior) {
			if(!ListBehaviorsInGroup.Contains(validationBehavior)) {
				ListBehaviorsInGroup.Add(validationBehavior);
			}
		}

		public void Remove(ValidationBehavior validationBehavior) {
			ListBehaviorsInGroup.Remove(validationBehavior);
		}

		///<summary>Checks every field of the group that is to be checked and visible (all of them, so each shows its error), and returns whether
		///all pass.</summary>
		public bool AllValid() {
			bool isValid=true;
			foreach(ValidationBehavior behavior in ListBehaviorsInGroup.ToList()) {
				if(!behavior.DoValidate || !behavior.IsViewVisible) {
					continue;
				}
				isValid&=behavior.Validate();
			}
			return isValid;
		}

		public void ClearValidations() {
			ListBehaviorsInGroup.ToList().ForEach(x => x.ClearValidation());
		}
	}
}
