/*
 * Static read-only settings shared across the game: shot cooldown bounds, the selectable match
 * lengths and player counts, coin prices and rewards, the save-file name with the keys
 * GameDataManager stores each preference under, and ad and store identifiers. Nothing here changes
 * at run time. Other classes read the values directly, for example SoundManager reads the volume
 * keys and IAPManager writes KeyRemoveAD.
 */
using UnityEngine;

public class AppConst : MonoBehaviour
{
    public static readonly string TagEdge = "Edge";
    /// <summary>
    /// Lower and upper bounds for a shot cooldown; how a value between them is picked is left to
    /// the caller.
    /// </summary>
    public static readonly float ShotCDMin = .25f;
    public static readonly float ShotCDMax = 1f;
    /// <summary>
    /// Each array holds three choices, so any index used to read it must be 0, 1 or 2; index 1
    /// gives 180 here and 4 in PlayerCount.
    /// </summary>
    public static readonly int[] HappyModeTime = new int[3] { 90, 180, 270 };
    public static readonly int[] PlayerCount = new int[3] { 2, 4, 6 };

    public static readonly int FaceCount = 29;

    /// <summary>
    /// Window_CW puts WatchAdGetCoin into the ad prompt text in place of its [num] marker.
    /// </summary>
    public static readonly int WatchAdGetCoin = 3000;
    public static readonly int MatchModeCoin = 2000;
    public static readonly int HappyModeCoin = 1000;
    public static readonly int UnlockFaceCoin = 10000;

    /// <summary>
    /// GameGlobalFile names the save store and the Key strings below name entries inside it;
    /// renaming one means values saved under the old string are no longer read.
    /// </summary>
    public static readonly string GameGlobalFile = "GameGlobal";
    public static readonly string KeyPlayerCoins = "PlayerCoins";
    public static readonly string KeyPlayerName = "PlayerName";
    public static readonly string KeyPlayerColorIndex = "PlayerColor";
    public static readonly string KeyPlayerCountIndex = "PlayerCount";
    public static readonly string KeyPlayerFaceIndex = "PlayerFace";
    public static readonly string KeyHappyTimeIndex = "HappyTime";
    public static readonly string KeyShake = "Shake";
    public static readonly string KeySoundBGM = "SoundBGM";
    public static readonly string KeySoundEffect = "SoundEffect";
    public static readonly string KeyRemoveAD = "RemoveAD";
    public static readonly string KeyLanguage = "Language";
    public static readonly string KeyWatchedAD = "WatchedAD";
    public static readonly string KeyUnlockFace = "UnlockFace";
    public static readonly string KeyHappyTextVisible = "HappyVisiable";
    public static readonly string KeyMatchTextVisible = "MatchVisiable";
    public static readonly string KeyAppraise = "Appraise";
    public static readonly string KeyWatchAdCount = "WatchAdCount";
    public static readonly string UnityRewardPlaceId = "rewardedVideo";
    public static readonly string UnityInterPlaceId = "video";
    public static readonly string UnityBanner = "banner";

    public static readonly string LikeUrl = "https://www.taptap.com/app/YOUR_APP_ID";
    public static readonly string MoreGameUrl = "https://www.taptap.com/developer/YOUR_DEVELOPER_ID";
    public static readonly string UnityAdId = "YOUR_UNITY_GAME_ID";
    public static readonly string AdMobID = "YOUR_ADMOB_APP_ID";
    public static readonly string BannerMedID = "YOUR_ADMOB_BANNER_UNIT_ID";
    public static readonly string InterID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
    public static readonly string MobRewardID = "YOUR_ADMOB_REWARDED_UNIT_ID";

    public static readonly string MintegralID = "YOUR_MINTEGRAL_APP_ID";
    public static readonly string MintegralKey = "YOUR_MINTEGRAL_APP_KEY";
    public static readonly string[] MintegralRewardID = new string[] { "YOUR_MINTEGRAL_REWARD_UNIT_ID" };
    public static readonly string[] MintegralInterID = new string[] { "YOUR_MINTEGRAL_INTERSTITIAL_UNIT_ID" };
}
