namespace Newtonsoft.Json
{
    /// <summary>
    /// Specifies the behavior when a collection or a dictionary is deserialized when it already contains items.  
    /// </summary>
    public enum ObjectCreationHandling
    {
        /// <summary>
        /// Reuse existing objects, create new objects when needed.
        /// </summary>
        Auto,
        /// <summary>
        /// Only reuse existing objects.
        /// </summary>
        Reuse,
        /// <summary>
        /// Always create new objects.
        /// </summary>
        Replace
    }
}
