/*
 * Checks any object and holds a settable error message for the check.
 */
namespace PritaVia.Base
{
    public interface IValidator
    {
        bool IsValid(object value);

        string ErrorMessage { get; set; }
    }
}
