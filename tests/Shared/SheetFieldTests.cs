/*
 * Sets a value on the bindable of each kind of sheet field and checks the text that each writes
 * into its field's OutputValue.
 */
using System.Collections.Generic;
using RenneRen;
using Xamarin.Forms;
using Xunit;
using static PritaVia.Shared.eClipboard.Patient.SheetVM;

namespace Tests.Shared {
	public class SheetFieldTests {
		[Fact]
		public void SheetFields_WriteWhatIsEnteredIntoTheSheet_InEachFieldKindsForm() {
			TestPlatform.Init();
			SheetFieldTextBox text=new SheetFieldTextBox { FieldName="Address" };
			// Setting EnteredText writes the text straight into the field's OutputValue.
			new TextBoxBindable(text).EnteredText="12 Main St";
			Assert.Equal("12 Main St",text.OutputValue);
			SheetFieldCheckBox check=new SheetFieldCheckBox();
			// A checked box writes "X", and unchecking it writes an empty string.
			CheckBoxBindable checkBindable=new CheckBoxBindable(check) { IsChecked=true };
			Assert.Equal("X",check.OutputValue);
			checkBindable.IsChecked=false;
			Assert.Equal("",check.OutputValue);
			//A combo box keeps its choice before the ';' and its options after it.
			SheetFieldComboBox combo=new SheetFieldComboBox { FieldValue=";Single|Married|Widowed",OutputValue="" };
			// The choice "Married" goes in front of the ';' and the options after it are kept.
			// ListOptions splits those options at '|'.
			ComboBoxBindable comboBindable=new ComboBoxBindable(combo) { SelectedComboItem="Married" };
			Assert.Equal("Married;Single|Married|Widowed",combo.OutputValue);
			Assert.Equal(new List<string> { "Single","Married","Widowed" },comboBindable.ListOptions);
			SheetFieldSignatureBox signature=new SheetFieldSignatureBox();
			// The test checks only that setting the points writes a non-empty OutputValue and that
			// Points reads back both points in order.
			SignatureBindable signatureBindable=new SignatureBindable(signature) { Points=new[] { new Point(1,2),new Point(3,4) } };
			Assert.False(string.IsNullOrEmpty(signature.OutputValue));
			Assert.Equal(new[] { new Point(1,2),new Point(3,4) },signatureBindable.Points);
		}
	}
}
