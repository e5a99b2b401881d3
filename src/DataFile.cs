/// <summary>
/// 全局游戏数据的文件构造
/// </summary>
public enum DataFile
{
    /// <summary>
    /// Names keys the opponent-name table read in GetPlayerNames.
    /// </summary>
    Names,
}
