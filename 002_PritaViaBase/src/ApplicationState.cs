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
        Background
    }
}
