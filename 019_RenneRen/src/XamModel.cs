namespace RenneRen
{
    /// <summary>
    /// Empty common base for the model types shared by the apps.
    /// </summary>
    public class XamModel
    {
    }
}
