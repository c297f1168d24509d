/*
 * Extends the FFImageLoading SVG image with a bindable IconColor. Whenever the color changes, the
 * image's transformation list is replaced with a single solid tint built from that color, so any
 * transformations set earlier are dropped.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ODSvgCachedImage : SvgCachedImage
    {
        public static BindableProperty IconColorProperty = BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(ODSvgCachedImage), null, defaultBindingMode: BindingMode.OneWay, propertyChanged: UpdateColor);

        private static void UpdateColor(BindableObject bindable, object oldColor, object newColor)
        {
            var oldc = (Color)oldColor;
            var newc = (Color)newColor;
            // Assigning the color it already has leaves the current transformation list in place.
            if (oldc != newc)
            {
                var image = (ODSvgCachedImage)bindable;
                image.Transformations = new List<ITransformation>
                {
                    new TintTransformation((int)(newc.R * 255), (int)(newc.G * 255), (int)(newc.B * 255), (int)(newc.A * 255))
                    {
                        EnableSolidColor=true
                    }
                };
            }
        }

        /// <summary>
        /// Wraps IconColorProperty, so both XAML bindings and assignments in code reach
        /// UpdateColor.
        /// </summary>
        public Color IconColor
        {
            set
            {
                SetValue(IconColorProperty, value);
            }
            get
            {
                return (Color)GetValue(IconColorProperty);
            }

        }

        public ODSvgCachedImage()
        {
        }
    }
}
