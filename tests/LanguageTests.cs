/*
 * Switches languages through LanguageManager and checks four things. Labels already on screen keep
 * their text until the window opens again, and every column has every ID filled. The last choice
 * decides the language of the next start, and the system culture decides it on a first start.
 */
using System;
using System.Globalization;
using Xunit;

// Job 12: the seven language columns, relabelling on the next open, and the choice kept by the next start.
public class LanguageTests
{
    [Fact]
    public void ChangeLanguageCyclesTheSevenColumnsRelabelsOnTheNextOpenAndIsKept()
    {
        string dir = TestGame.Start();
        LanguageManager languages = LanguageManager.Instance;
        // A first start under the test's culture uses column 2, which the labels show is English.
        Assert.Equal(2, languages.m_LanguageNow);
        languages.ChangeLanguage();
        Assert.Equal("3", TestGame.Saved(AppConst.KeyLanguage));
        // The open window keeps its old label until it is opened again.
        Assert.Equal("Happy Mode", TestGame.Text("BtnHappy/Label"));
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
        Assert.Equal("歡樂模式", TestGame.Text("BtnHappy/Label"));
        for (int column = 4; column <= 8; column++)
        {
            languages.ChangeLanguage();
            // Columns run from 1 to 7, so the fifth change after 3 wraps from 7 back to 1.
            Assert.Equal(column > 7 ? 1 : column, languages.m_LanguageNow);
            foreach (LanguageID id in Enum.GetValues<LanguageID>())
            {
                Assert.NotEqual("", languages.GetLanguage(id));
            }
            Assert.Contains("[num]", languages.GetLanguage(LanguageID.TxtCoinNum));
            // The remove-ads text holds a literal backslash-n, which the label shows as a line
            // break.
            Assert.Contains("\\n", languages.GetLanguage(LanguageID.BtnRemoveAd));
            Assert.NotEqual("Coins: [num]", languages.GetLanguage(LanguageID.TxtCoinNum));
        }
        // The loop ends on column 1, so the restart on the same folder shows column 1 text.
        TestGame.Start(dir);
        Assert.Equal("欢乐模式", TestGame.Text("BtnHappy/Label"));
        Assert.Equal("金币：5000", TestGame.Text("CoinText"));
        Assert.Equal("去除\n广告", TestGame.Text("RemoveAdText"));
    }

    [Fact]
    public void AFirstStartOnAChineseSystemSpeaksSimplifiedChinese()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
        try
        {
            TestGame.Start();
            Assert.Equal(1, LanguageManager.Instance.m_LanguageNow);
            Assert.Equal("金币：5000", TestGame.Text("CoinText"));
        }
        finally
        {
            // The UI culture is shared by the whole process, so it is put back even when an assert
            // fails.
            CultureInfo.CurrentUICulture = culture;
        }
    }
}
