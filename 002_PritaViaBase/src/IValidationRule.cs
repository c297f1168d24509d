/*
 * Checks a typed value and holds a settable message for the rule.
 */
namespace PritaVia.Base
{
    public interface IValidationRule<T>
    {
        bool IsValid(T value);

        string ValidationMessage { get; set; }
    }
}
