/*
 * Checks the skin window in two cases. With enough coins, a locked face can be bought, an unlocked
 * face can be selected, the face and trail tabs switch, the window closes with its slide, and
 * unlocks survive a restart. With too few coins, a purchase is refused.
 */
using UnityEngine;
using Xunit;

// Job 10: the skin window, and a locked face with too few coins.
public class SkinTests
{
    static BallSkin Face(int i) => TestGame.Window<Window_Skin>(WindowName.Window_Skin).m_FaceLayout.GetChild(i).GetComponent<BallSkin>();

    /// <summary>
    /// Advances 0.6 seconds after the click so the window is in place before the tests inspect it.
    /// </summary>
    static void OpenSkins()
    {
        StandInPlayer.Click("BtnSkin");
        StandInPlayer.Step(0.6f);
    }

    [Fact]
    public void TheSkinWindowSellsLockedFacesSelectsUnlockedOnesAndSlidesOut()
    {
        string dir = TestGame.Start();
        // Coins are written into the first start's save folder, and restarting on that folder
        // makes the game load 12000 of them.
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerCoins, "12000");
        TestGame.Start(dir);
        StandInPlayer.Click("Color5");
        OpenSkins();
        Window_Skin skins = TestGame.Window<Window_Skin>(WindowName.Window_Skin);
        Color five = TestGame.Window<Window_Start>(WindowName.Window_Start).m_BallColors[5];
        Assert.Equal(30, skins.m_FaceLayout.childCount);
        Assert.Equal(five, Face(29).m_BallColor.color);
        Assert.Equal(five, skins.m_Colors[0].color);
        Assert.False(Face(0).m_Lock.enabled);
        Assert.True(Face(7).m_Lock.enabled);
        StandInPlayer.Click("Faces/BallSkin#7");
        Assert.False(Face(7).m_Lock.enabled);
        // Face 7 costs 10000, so 12000 coins leave 2000, and the unlock list grows from face 0 to
        // 0;7.
        Assert.Equal("Coins: 2000", TestGame.Text("CoinText"));
        Assert.Equal("2000", TestGame.Saved(AppConst.KeyPlayerCoins));
        Assert.Equal("0;7", TestGame.Saved(AppConst.KeyUnlockFace));
        Assert.Equal("7", TestGame.Saved(AppConst.KeyPlayerFaceIndex));
        Assert.Equal("Face7", skins.m_Face.sprite.name);
        StandInPlayer.Click("Faces/BallSkin#0");
        Assert.Equal("0", TestGame.Saved(AppConst.KeyPlayerFaceIndex));
        Assert.False(skins.m_Face.enabled);
        StandInPlayer.Click("TabTrail");
        Assert.Null(StandInPlayer.Find("Root/Faces"));
        Assert.NotNull(StandInPlayer.Find("Root/Trails"));
        StandInPlayer.Click("TabFace");
        Assert.NotNull(StandInPlayer.Find("Root/Faces"));
        StandInPlayer.Click("BtnClose");
        // The close slide lasts between 0.3 and 0.6 seconds: the window still exists after the
        // first step and is gone after the second.
        StandInPlayer.Step(0.3f);
        Assert.NotNull(StandInPlayer.Find("Window_Skin"));
        StandInPlayer.Step(0.3f);
        Assert.Null(StandInPlayer.Find("Window_Skin"));
        TestGame.Start(dir);
        OpenSkins();
        Assert.False(Face(7).m_Lock.enabled);
        Assert.True(Face(8).m_Lock.enabled);
    }

    [Fact]
    public void ALockedFaceWithTooFewCoinsOnlyNamesThePrice()
    {
        TestGame.Start();
        OpenSkins();
        StandInPlayer.Click("Faces/BallSkin#7");
        // With the default 5000 coins nothing changes except the floating price message.
        Assert.Equal("Unlocking needs 10000 coins", TestGame.Text("FloatText"));
        Assert.True(Face(7).m_Lock.enabled);
        Assert.Equal(5000, GameManager.m_CoinNum);
        Assert.Equal("", TestGame.Saved(AppConst.KeyUnlockFace));
    }
}
