/// <summary>
/// 多语种文本ID
/// </summary>
public enum LanguageID
{
    /// <summary>
    /// Numbers are set explicitly and grouped: the 100s are button captions, the 200s are messages
    /// and labels. New entries continue the matching block.
    /// </summary>
    BtnLanguage = 100,
    BtnHappyMode = 101,
    BtnMatchMode = 102,
    BtnRemoveAd = 103,
    BtnBuyCoins = 104,
    TxtVictory = 200,
    TxtLose = 201,
    TxtLackCoin = 202,
    TxtWatchAD = 203,
    TxtLackAD = 204,
    TxtTimeRemain = 205,
    TxtMerge = 206,
    TxtEmojiBalls = 207,
    /// <summary>
    /// The text holds a [num] placeholder that Window_Start.RefreshCorners replaces with the coin
    /// count.
    /// </summary>
    TxtCoinNum = 208,
    TxtPurchaseSuccess = 209,
    TxtPurchaseFailed = 210,
    TxtRestoreSuccess = 211,
    TxtRestoreFailed = 212,
    TxtSelectBall = 213,
    TxtUnlockLackCoin = 214,
    TxtAppraise = 215,
}
