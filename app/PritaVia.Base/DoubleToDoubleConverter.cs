using System;
using System.Globalization;

namespace PritaVia.Base {
	///<summary>Works the number out with the parameter, an operator and a number: "/2" halves it, "*2" doubles it, "+5" and "-5" add and take away.</summary>
	public class DoubleToDoubleConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			double number=System.Convert.ToDouble(value ?? 0,CultureInfo.InvariantCulture);
			string operation=(parameter as string ?? "").Trim();
			if(operation.Length<2 || !double.TryParse(operation.Substring(1),NumberStyles.Float,CultureInfo.InvariantCulture,out double operand)) {
				return number;
			}
			switch(operation[0]) {
				case '/': return number/operand;
				case '*': return number*operand;
				case '+': return number+operand;
				case '-': return number-operand;
				default: return number;
			}
		}
	}
}
