// Stands in for FFImageLoading.Svg.Forms' SvgImageSource (package not served here): an image source that reads an SVG
// file embedded in an assembly.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms {
	public class SvgImageSource : StreamImageSource {
		///<summary>The manifest name of the SVG resource.</summary>
		public string Resource { get; private set; }
		public Assembly Assembly { get; private set; }
		///<summary>The size to draw it at; 0 leaves it to the view.</summary>
		public int VectorWidth { get; private set; }
		public int VectorHeight { get; private set; }
		public bool UseDipUnits { get; private set; }
		///<summary>Text replaced in the SVG before it is drawn, each key by its value; null for none.</summary>
		public Dictionary<string, string> ReplaceStringMap { get; private set; }

		///<summary>A source for the SVG resource named resource in assembly. The stream gives the SVG text with
		///ReplaceStringMap applied, or null when the assembly holds no such resource.</summary>
		public static SvgImageSource FromResource(string resource, Assembly resolvingAssembly = null, int vectorWidth = 0, int vectorHeight = 0, bool useDipUnits = true, Dictionary<string, string> replaceStringMap = null) {
			SvgImageSource source = new SvgImageSource {
				Resource = resource,
				Assembly = resolvingAssembly ?? Assembly.GetCallingAssembly(),
				VectorWidth = vectorWidth,
				VectorHeight = vectorHeight,
				UseDipUnits = useDipUnits,
				ReplaceStringMap = replaceStringMap,
			};
			source.Stream = token => Task.FromResult(source.OpenSvg());
			return source;
		}

		private Stream OpenSvg() {
			Stream stream = Assembly.GetManifestResourceStream(Resource);
			if(stream == null || ReplaceStringMap == null || ReplaceStringMap.Count == 0) {
				return stream;
			}
			string svg;
			using(StreamReader reader = new StreamReader(stream)) {
				svg = reader.ReadToEnd();
			}
			foreach(KeyValuePair<string, string> pair in ReplaceStringMap) {
				svg = svg.Replace(pair.Key, pair.Value);
			}
			return new MemoryStream(System.Text.Encoding.UTF8.GetBytes(svg));
		}
	}
}
