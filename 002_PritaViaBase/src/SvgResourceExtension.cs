using System;
using System.Reflection;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    /// <summary>
    /// Here we define a Xamarin.Forms.Image Source generator for Svg images, as built-in Xamarin Image views do not support SVG.
    /// 
    /// Without this, you have to manually generate an Image Source via (See "Source=" below):
    /// <Image WidthRequest="20" HeightRequest="17" x:Name="search" Opacity="0.5"
    ///        Source="{Svg:SvgImage Source='search',
    ///                               SvgAssembly={ Static={x:Type defaults:Constants}, Member=defaults:Constants.Assembly}}"/>
    /// 
    /// instead, you can now use the simple MarkUp syntax "Svg:ImageSource="search"".
    /// </summary>
    [Preserve(AllMembers = true)]
    [ContentProperty(nameof(Source))]
    public class SvgResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A missing Source yields no image instead of failing the XAML load.
            if (Source == null)
                return null;

            // The resource is looked up in this class's assembly. Width and height of 0 leave
            // sizing to the view, the aspect ratio is kept and no text replacement is applied.
            return SvgImageSource.FromResource(Source, typeof(SvgResourceExtension).GetTypeInfo().Assembly, 0, 0, true, null);
        }
    }
}
