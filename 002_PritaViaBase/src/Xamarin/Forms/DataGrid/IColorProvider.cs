using Xamarin.Forms;

namespace Xamarin.Forms.DataGrid
{
    /// <summary>
    /// Implement this interace to return a color you want for particular row in Grid.
    /// </summary>
    public interface IColorProvider
    {
        /// <summary>
        /// Get Color for particular row and item in Grid. Grid will invoke this method
        /// for each redraw and each row entering view list.
        /// </summary>
        /// <returns>The color.</returns>
        /// <param name="item">Item.</param>
        /// <param name="rowIndex">Row index.</param>
        Color GetColor(int rowIndex, object item);
    }
}
