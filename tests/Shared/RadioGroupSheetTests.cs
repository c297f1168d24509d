/*
 * Builds a radio group sheet field with two buttons and drives it through the click commands of
 * its bindable. After each click it checks the output values written back into the field and
 * whether the validator accepts the group.
 */
using System.Collections.Generic;
using System.Linq;
using PritaVia.Shared;
using PritaVia.Shared.Controls;
using RenneRen;
using Xamarin.Forms;
using Xunit;
using static PritaVia.Shared.eClipboard.Patient.SheetVM;

namespace Tests.Shared {
	public class RadioGroupSheetTests {
		[Fact]
		public void RadioGroup_OneAnswerAtATime_TappingItAgainClearsIt_AndAnEmptyGroupIsRefused() {
			TestPlatform.Init();
			new Application();
			// "No" starts out chosen, marked by the output value "X", and "Yes" is blank.
			SheetFieldRadioButtonGroup field=new SheetFieldRadioButtonGroup { UiLabel="Do you smoke?",ListRadioButtons=new List<SheetFieldRadioButton> {
				new SheetFieldRadioButton { RadioButtonName="Yes",OutputValue="" },
				new SheetFieldRadioButton { RadioButtonName="No",OutputValue="X" } } };
			RadioGroupBindable bindable=new RadioGroupBindable(field);
			RadioGroupSheet sheet=new RadioGroupSheet { BindingContext=bindable,ListRadioButtons=bindable.ListRadioButtons };
			// Clicking "Yes" marks it "X" and clears "No", so only one answer holds at a time.
			bindable.ListRadioButtons[0].ClickCommand.Execute(null);
			Assert.Equal(new[] { "X","" },field.ListRadioButtons.Select(x => x.OutputValue));
			Assert.True(new RadioGroupValidator().IsValid(bindable));
			// Clicking the chosen button again clears it, leaving no answer, which the validator
			// refuses.
			bindable.ListRadioButtons[0].ClickCommand.Execute(null);
			Assert.Equal(new[] { "","" },field.ListRadioButtons.Select(x => x.OutputValue));
			Assert.False(new RadioGroupValidator().IsValid(bindable));
		}
	}
}
