/*
 * Contract for a group of validations: check whether all pass, or clear them.
 */
namespace PritaVia.Base
{
    public interface IGroupValidator
    {
        bool AllValid();

        void ClearValidations();
    }
}
