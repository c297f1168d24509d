namespace PritaVia.Base
{
    #region - Area Definitions .
    /// <summary>
    /// ButtonLocation - Indicates which corner of the display a particular button is placed in.
    /// </summary>
    public enum ButtonLocation
    {
        /// <summary>
        /// Corners run top row then bottom, left before right.
        /// </summary>
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        ///<summary>The middle of the right side, where the payment page puts its button.</summary>
        CenterRight,
        ///<summary>The bottom right corner, as the treatment plan list names it.</summary>
        Right = BottomRight
    }
    #endregion Area Definitions - .
}
