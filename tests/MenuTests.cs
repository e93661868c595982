/*
 * Drives the main menu with Game's command strings and checks the screen dump and the global state
 * the buttons leave behind. Each test begins with Game.Start, which clears PlayerPrefs, so no
 * saves carry over from an earlier test. The settings test then restarts with keepSaves, so the
 * values it reads back must have been persisted by the sliders.
 */
using com.syderex.ShootAndDunk;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TheHowToPlayPopupOpensEitherTutorialAndLetsPlayReturnsToTheMenu()
    {
        Game.Start();
        // The "wait 0.1" gives the engine frames to act on the clicks before "show" dumps the
        // screen.
        Game.Run("click GameUIController.BtnTutHowToPlay", "click UIPopupTutButtons.BtnTutDunk", "wait 0.1");
        string screen = Game.Run("show");
        Assert.Contains("window: _Menu_Tutorial", screen);
        Assert.Contains("texture: TexTutDunk", screen);
        // No "popup:" line means that choosing a tutorial also closed the how-to-play popup.
        Assert.DoesNotContain("popup:", screen);

        Game.Run("click GameUIController.BtnTutHowToPlay", "click UIPopupTutButtons.BtnTutShoot", "wait 0.1");
        Assert.Contains("texture: TexTutShoot", Game.Run("show"));
        Game.Run("click GameUIController.BtnTutHowToPlay", "click UIPopupTutButtons.BtnClose", "wait 0.1");
        Assert.DoesNotContain("popup:", Game.Run("show"));

        Game.Run("click GameUIController.BtnTutLetsPlay");
        // The trailing newline pins the whole window name, so a longer name that merely starts
        // with "_Menu_Main" cannot match.
        Assert.Contains("window: _Menu_Main\n", Game.Run("show"));
    }

    [Fact]
    public void TheSettingsSlidersSaveAndSetTheVolumes()
    {
        Game.Start();
        Game.Run("click GameUIController.BtnShowSettings", "slide SliderSoundFX 0.3", "slide SliderBGMusic 0.6");
        Assert.Equal(0.3f, SoundController.Instance.GetComponent<AudioSource>().volume);
        Assert.Equal(0.6f, SoundController.Instance.bgAudioSource.volume);

        // The restart reloads config from the same PlayerPrefs file, so these values can only come
        // from what the sliders saved.
        Game.Start(keepSaves: true);
        Assert.Equal(0.3f, ConfigManager.soundFxVolume);
        // The slider's value is printed with two decimals, so 0.6 shows as "0.60".
        Assert.Contains("SliderBGMusic: 0.60", Game.Run("click GameUIController.BtnShowSettings", "show"));
    }

    [Fact]
    public void PurchasesAnswerUnpaidAndGrantNothing()
    {
        Game.Start();
        string log = Game.Run("click GameUIController.BtnIAP_RemoveAD", "click GameUIController.BtnIAP_BuyBadges50",
            "click GameUIController.BtnIAP_BuyBadges150", "click GameUIController.BtnIAP_BuyBadges250",
            "click GameUIController.BtnIAP_BuyBadges500", "click GameUIController.BtnIAP_Restore");
        Assert.Contains("[billing] iap.syderex.shoot_and_dunk.goldmedal_500: not paid", log);
        Assert.Contains("[billing] restore: nothing paid", log);
        // An unpaid purchase must change neither the saved medal count nor the controller's count.
        Assert.Equal(0, ConfigManager.badgesCount);
        Assert.Equal(0, Game.Controller.badgesCount);
    }

    [Fact]
    public void ShareLeaderboardRateAndMoreGamesReachTheirServices()
    {
        Game.Start();
        // A score is reported first so that the leaderboard button has an entry to print, seen
        // below as "[id, 3]".
        GameCenterController.Instance.ReportScore("lb.syderex.shoot_and_dunk.dunk_score", 3);
        string log = Game.Run("click GameUIController.BtnShareToSocial", "click GameUIController.BtnGoToLeaderboard",
            "click GameUIController.BtnReateUs", "click GameUIController.BtnMoreGames");
        Assert.Contains("[share]", log);
        Assert.Contains("[lb.syderex.shoot_and_dunk.dunk_score, 3]", log);
        Assert.Contains("[browser] open " + KMGlobalVar.rateURL, log);
        Assert.Contains("[ads] show more apps", log);
    }
}
