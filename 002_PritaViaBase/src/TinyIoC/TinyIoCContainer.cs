namespace TinyIoC
{
    /// <summary>
    /// Defines the action to take when attempting to resolve an unregistered type
    /// and that type is not resolvable
    /// </summary>
    public enum UnregisteredResolutionActions
    {
        /// <summary>
        /// Attempt to resolve type, even if the type has not been registered.
        /// 
        /// If the type is not registered, and not resolvable, resolution will fail.
        /// </summary>
        AttemptResolve,

        /// <summary>
        /// Fail resolution if type not explicitly registered
        /// </summary>
        Fail,

        /// <summary>
        /// Attempt to resolve unregistered type if requested type is generic
        /// and either the type itself is registered or the open generic type
        /// is registered.
        /// </summary>
        GenericsOnly
    }

    /// <summary>
    /// Defines the action to take when a named resolution of a type fails
    /// </summary>
    public enum NamedResolutionFailureActions
    {
        /// <summary>
        /// Attempt unnamed resolution of the type
        /// </summary>
        AttemptUnnamedResolution,

        /// <summary>
        /// Fail resolution
        /// </summary>
        Fail
    }

    /// <summary>
    /// Defines the action to take when registering a type that is
    /// already registered.
    /// </summary>
    public enum DuplicateImplementationActions
    {
        /// <summary>
        /// Register the new implementation as a singleton replacing the existing
        /// implementation. In the case of a singleton existing implementation,
        /// the singleton is replaced.
        /// </summary>
        RegisterSingle,

        /// <summary>
        /// Register the new implementation to be resolved along with
        /// any existing implementations.
        /// </summary>
        RegisterMultiple,

        /// <summary>
        /// Fail the registration
        /// </summary>
        Fail
    }
}
