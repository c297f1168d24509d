using System;

namespace PritaVia.Shared.Controls.Graphs {
    /// <summary>
    /// Data Helper Class for use with a 'Circular Progress Bar'
    /// 
    /// Example:
    /// 
    /// CircularEgg.Percentage = (float)rgDataObject.PercentComplete;
    /// CircularEgg.ProgressColor = Color.FromHex(rgDataObject.ColorHex);
    /// CircularEgg.ProgressWidth = 1f;
    /// </summary>
    public class RadialGraphDataObject {
        /// <summary>
        /// Set separately and never computed from Numerator and Denominator, so callers keep them
        /// consistent.
        /// </summary>
        public float PercentComplete { get; set; } = 0;
        public float Numerator { get; set; } = 0;
        public float Denominator { get; set; } = 0;
        public string Heading { get; set; }
        /// <summary>
        /// Formatted again on every read, so a later change to StringFormatCharacter changes all
        /// three strings; it is passed to float.ToString as a numeric format.
        /// </summary>
        public string NumeratorStr { get => Numerator.ToString(StringFormatCharacter); }
        public string DenominatorStr { get => Denominator.ToString(StringFormatCharacter); }
        public string PercentageStr { get => PercentComplete.ToString(StringFormatCharacter); }
        public string StringFormatCharacter = "";
        public bool showPercentage = false;
    }

}
