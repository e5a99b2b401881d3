/// <summary>
/// 声明声音
/// </summary>
public enum SoundName
{
    /// <summary>
    /// Window_Start passes the effect_ entries to SoundManager.PlayEffect.
    /// </summary>
    bgm_game,
    effect_click,
    effect_pop,
    effect_purchase,
    effect_explosion,
    effect_hit,
    effect_success,
    effect_failed,
    effect_whistle,
    effect_getCoins,
    effect_getScore,
    effect_change,
}
