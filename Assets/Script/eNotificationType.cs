// 推送枚举
public enum eNotificationType
{
    /// <summary>
    /// The only push type, valued 1 so that zero is not a defined type.
    /// </summary>
    Answer = 1
}
