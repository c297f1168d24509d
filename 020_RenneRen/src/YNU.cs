/*
 * Three-state answer where Unknown is 0, so an unset value reads as Unknown.
 */
namespace RenneRen
{
    public enum YNU
    {
        Unknown = 0,
        Yes = 1,
        No = 2,
    }
}
