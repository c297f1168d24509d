using System;
using System.Collections.Generic;

namespace RenneRen {
///<summary>The UiType specifies the type of UI object the user will see in the custom report screen for that parameter. It defaults to TextBox but also supports a DatePicker, CheckBox or a autocomplete Dropdown List.</summary>
public enum ReportParamUiTye {
	///<summary>0 - Default value</summary>
	None,
	///<summary>1 - UI control is a primeUI calendar(date picker)</summary>
	DateTime,
	///<summary>2 - UI control is a checkbox</summary>
	Checkbox,
	///<summary>3 - UI control is a text box</summary>
	String,
	///<summary>4 - UI control is a multi-select primeUI dropdown list.</summary>
	MultiSelection,
	///<summary>5 - UI control is a single-select primeUI dropdown list.</summary>
	SingleSelection,
}








}
