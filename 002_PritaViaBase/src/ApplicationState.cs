namespace PritaVia.Base
{
    /// <summary>
    /// Foreground or Background
    /// </summary>
    public enum ApplicationState
    {
        /// <summary>
        /// Foreground is value zero, so it is the default state.
        /// </summary>
        Foreground,
        Background,
        //Foreground under the name that the older mobile web flow reads.
        Running = Foreground
    }
}
