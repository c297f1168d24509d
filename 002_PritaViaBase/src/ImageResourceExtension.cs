using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    /// <summary>
    /// Here we define a Xamarin.Forms.Image Source generator for standard images.
    /// See AssetResourceExtension for a detailed explanation.
    /// </summary>
    [Preserve(AllMembers = true)]
    [ContentProperty(nameof(Source))]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A missing Source yields no image instead of failing the XAML load.
            if (Source == null)
                return null;

            // The resource is looked up in the assembly containing this class. Source must be the
            // full embedded resource name there.
            return ImageSource.FromResource(Source, typeof(ImageResourceExtension).GetTypeInfo().Assembly);
        }
    }
}
