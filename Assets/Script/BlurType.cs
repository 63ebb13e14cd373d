/// <summary>
/// Blur type.模糊类型
/// </summary>
public enum BlurType
{
    /// <summary>
    /// Blur is 0 and the default when no type is set.
    /// </summary>
    Blur, DisBlur, BlurAtOnce, DisBlurAtOnce
}
