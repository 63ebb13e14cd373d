namespace Newtonsoft.Json
{
    using System;

    /// <summary>
    /// Specifies default value handling options for the <see cref="T:Newtonsoft.Json.JsonSerializer"/>.
    /// </summary>
    [Flags]
    public enum DefaultValueHandling
    {
        /// <summary>
        /// Include members where the member value is the same as the member's default value when serializing objects.
        /// Included members are written to JSON. Has no effect when deserializing.
        /// </summary>
        Include = 0,
        /// <summary>
        /// Ignore members where the member value is the same as the member's default value when serializing objects
        /// so that is is not written to JSON.
        /// This option will ignore all default values (e.g. <c>null</c> for objects and nullable; <c>0</c> for integers; 
        /// <c>0.0</c> for doubles; and false for booleans), regardless of whether the <see cref="T:Newtonsoft.Json.Serialization.DefaultValueAttribute"/> is set.
        /// </summary>
        Ignore = 1,
        /// <summary>
        /// Members with a default value but no JSON will be set to their default value when deserializing.
        /// </summary>
        Populate = 2,
        /// <summary>
        /// Ignore members where the member value is the same as the member's default value when serializing objects
        /// and sets members to their default value when deserializing.
        /// </summary>
        IgnoreAndPopulate = 3
    }
}
