/// <summary>
/// 声明窗口
/// </summary>
public enum WindowName
{
    /// <summary>
    /// Passed to Init and OpenWindow to identify a window.
    /// </summary>
    Window_Start,
    Window_Result,
    Window_CW,
    Window_HappyMode,
    Window_MatchMode,
    Window_Skin,
}
