/*
 * Holds a settable flag saying whether the object is currently valid.
 */
namespace PritaVia.Base
{
    public interface IValidity
    {
        bool IsValid { get; set; }
    }
}
