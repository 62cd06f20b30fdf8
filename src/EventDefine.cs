/// <summary>
/// 事件枚举
/// </summary>
public enum EventDefine
{
    /// <summary>
    /// Values follow declaration order from zero, so startAni is 0 and BackAni is 7.
    /// </summary>
    startAni,
    F1EnterAni,
    F2EnterAni,
    F3EnterAni,
    F1BackAni,
    F2BackAni,
    F3BackAni,
    BackAni
}
