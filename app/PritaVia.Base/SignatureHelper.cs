using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>A signature's points as text, to keep in a sheet field: "x,y" for each point, separated by ';'.</summary>
	public static class SignatureHelper {
		public static string PointsToString(IEnumerable<Point> points) {
			if(points==null) {
				return "";
			}
			return string.Join(";",points.Select(x => x.X.ToString(CultureInfo.InvariantCulture)+","+x.Y.ToString(CultureInfo.InvariantCulture)));
		}

		///<summary>The points of the text; text that is empty or not points gives none.</summary>
		public static IEnumerable<Point> StringToPoints(string text) {
			List<Point> listPoints=new List<Point>();
			foreach(string pair in (text ?? "").Split(new[] { ';' },System.StringSplitOptions.RemoveEmptyEntries)) {
				string[] arrayXY=pair.Split(',');
				if(arrayXY.Length!=2
					|| !double.TryParse(arrayXY[0],NumberStyles.Float,CultureInfo.InvariantCulture,out double x)
					|| !double.TryParse(arrayXY[1],NumberStyles.Float,CultureInfo.InvariantCulture,out double y))
				{
					return new List<Point>();
				}
				listPoints.Add(new Point(x,y));
			}
			return listPoints;
		}
	}
}
