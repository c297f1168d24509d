/*
 * Exposes one selected item of type T1 that callers can both read and replace.
 */
namespace PritaVia.Base
{
    public interface ISingleSelectionView<T1>
    {
        T1 SelectedItem { get; set; }
    }
}
