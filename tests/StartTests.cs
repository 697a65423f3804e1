using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstStartShowsTheAgreementThenTheLogin()
    {
        Player.Start("BattleScene");
        LogoUiCtrl logo = Find<LogoUiCtrl>();
        Assert.True(logo.AgreeGo.activeSelf);
        Assert.Equal("privacypolicy_txt_en01", logo.agreeSps[0].spriteName);

        Run("click LogoUiCtrl.OnClickTouch", "click LogoUiCtrl.OnClickRuleView");
        Assert.True(logo.AgreeUi.activeInHierarchy);
        Assert.Contains("OpenURL: http://terms.provision.example/provision/provision.php?lang=en", Log);

        Run("click LogoUiCtrl.OnClickAgree", "wait 1");
        Assert.False(logo.AgreeGo.activeSelf);
        Assert.Null(Object.FindObjectOfType<LoginUiCtrl>());
        Run("wait 1");
        Assert.Equal("title_en", Find<LoginUiCtrl>()._titleSp.spriteName);
    }
}
