/*
 * Measures a string's width and height at a given font size, as floats.
 */
using PritaVia.Base;

namespace PritaVia.Base
{
    public interface IStringMeasure : IInjectionDevice
    {
        float GetStringWidth(string str, float fontSize);

        float GetStringHeight(string str, float fontSize);
    }
}
