/*
 * Plays the Shoot mode through Game's helpers. ChargeFrames holds the button just long enough for
 * the ball's arc to meet the hoop, Miss throws at the lowest force and waits out the fall, and
 * Frames and "wait" advance time. The tests check scoring, the HUD, the walk to the next platform,
 * lives, the saved best score, leaderboard reports, badges and restarting.
 */
using System.Linq;
using com.syderex.ShootAndDunk;
using UnityEngine;
using Xunit;

public class ShootTests
{
    [Fact]
    public void AThrowChargedForTheHoopScoresAndThePlayerWalksOn()
    {
        Game.Start();
        Game.Run("click GameUIController.BtnPlayShoot");
        // On the first play the tutorial comes before the game, and time stays frozen until Let's
        // Play is pressed.
        Assert.Contains("window: _Menu_Tutorial", Game.Run("show"));
        Assert.Equal(0f, Time.timeScale);
        Game.Run("click GameUIController.BtnTutLetsPlay", "wait 0.1");
        // A fresh level has two basket platforms, and Game.Hoop is the hoop of the one at index 1.
        Assert.Equal(2, Game.Controller.basketPlatformList.Count);
        // After a basket the player should stop 0.8 to the right of the scored platform; the check
        // below allows 0.2 either way.
        float nextSpot = Game.Controller.basketPlatformList[1].transform.position.x + 0.8f;

        int frames = Game.ChargeFrames();
        Game.Run("press");
        Game.Frames(frames);
        // Single fails if the player has no child named "PowerBar(Clone)" or more than one; a y
        // scale above 1 shows the bar grew while the button was held.
        Transform bar = Game.Player.transform.Cast<Transform>().Single(t => t.name == "PowerBar(Clone)");
        Assert.True(bar.gameObject.activeSelf && bar.localScale.y > 1f);
        Game.Run("release", "wait 1.5");

        Assert.Equal(1, Game.Controller.score);
        string screen = Game.Run("show");
        Assert.Contains("_Menu_Game/LblScore: 1", screen);
        Assert.Contains("text HUDText+1(Clone)", screen);
        // A basket adds the next platform, "Platform_2", and a bridge leading to it.
        Assert.Contains("== Platform_2", screen);
        Assert.NotNull(GameObject.Find("Bridge(Clone)"));

        // Six more seconds let the player walk on and settle, and the "+1" HUD text is gone by
        // then.
        Game.Run("wait 6");
        Assert.Equal(nextSpot, Game.Player.transform.position.x, 0.2f);
        Assert.Equal(Player.EStates.Idle, Game.Player.FSMGetState());
        Assert.DoesNotContain("text HUDText", Game.Run("show"));
    }

    [Fact]
    public void TwoMissesInARowEndTheGameAndABasketBetweenRestoresTheLives()
    {
        Game.Start();
        // The ball of a dunk in an earlier Dunk run costs no life.
        Game.Play("BtnPlayDunk");
        Game.Jump();
        Game.Run("wait 8", "click GameUIController.BtnBackToMenu");
        // The dunk from Game.Jump is saved as a best dunk score of 1 before the test switches
        // mode.
        Assert.Equal(1, ConfigManager.bestDunkScore);
        Game.Play("BtnPlayShoot");
        // Miss, basket, miss: the game must still be playing, so the basket between the two misses
        // restored the lives.
        Game.Miss();
        Game.Throw(Game.ChargeFrames());
        Game.Run("wait 6");
        Game.Miss();
        Assert.Equal(GameController.EStates.Playing, Game.Controller.FSMGetState());

        // This miss comes straight after the last one, so it ends the game with score 1 and best
        // 1, freezes time and reports the score to the shoot leaderboard.
        Game.Miss();
        string screen = Game.Run("show");
        Assert.Contains("window: _Menu_GameOver", screen);
        Assert.Contains("_Menu_GameOver/LblScore: 1", screen);
        Assert.Contains("_Menu_GameOver/LblBest: 1", screen);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, GameCenterController.Instance.scores["lb.syderex.shoot_and_dunk.shoot_score"]);
    }

    [Fact]
    public void TheBestScoreIsSavedAndOnlyABetterScoreIsReported()
    {
        Game.Start();
        Game.Play("BtnPlayShoot");
        Game.Throw(Game.ChargeFrames());
        Game.Run("wait 6");
        Game.Miss();
        Game.Miss();

        // The best score of 1 is loaded after the restart. The game that follows scores 0, so the
        // game-over screen still shows a best of 1 and nothing is sent to the leaderboard.
        Game.Start(keepSaves: true);
        Assert.Equal(1, ConfigManager.bestShootScore);
        Game.Play("BtnPlayShoot");
        Game.Miss();
        Game.Throw(1);
        string log = Game.Run("wait 4", "show");
        Assert.Contains("_Menu_GameOver/LblBest: 1", log);
        Assert.DoesNotContain("[leaderboard]", log);
    }

    [Fact]
    public void ABadgeTouchedBeforeABasketGivesAMedalAndAMissDropsIt()
    {
        // The test needs a Badge(Clone) in the level; seed 2 fixes the random state the level is
        // built from.
        Game.Start(seed: 2);
        Game.Play("BtnPlayShoot");
        GameObject badge = GameObject.Find("Badge(Clone)");
        badge.transform.position = Game.Hoop.position;
        Game.Miss();
        // The badge was moved onto the hoop, but after the miss hittedBadge is null, so a miss
        // drops any badge touched.
        Assert.Null(Game.Controller.hittedBadge);

        // One unit up and 0.3 left of the hoop lies on the arc of a charged throw, so the ball
        // touches the badge before it scores and the basket earns one medal.
        badge.transform.position = Game.Hoop.position + new Vector3(-0.3f, 1f, 0f);
        Game.Throw(Game.ChargeFrames());
        Game.Run("wait 2.5");
        Assert.Equal(1, Game.Controller.score);
        Assert.Equal(1, Game.Controller.badgesCount);
        Assert.Contains("_Menu_Game/LblBadges: 1", Game.Run("show"));
    }

    [Fact]
    public void RestartPlaysTheSameModeAgainAndBackToMenuLeavesIt()
    {
        Game.Start();
        Game.Play("BtnPlayShoot");
        Game.Miss();
        Game.Miss();
        // Restart from the game-over screen goes straight back into a Shoot game, in Playing with
        // an idle player, without passing through the menu.
        Game.Run("click GameUIController.BtnRestart", "wait 0.1");
        Assert.Equal(GameController.EStates.Playing, Game.Controller.FSMGetState());
        Assert.Equal(EGameType.SHOOT, Game.Controller.gameType);
        Assert.Equal(Player.EStates.Idle, Game.Player.FSMGetState());

        Game.Run("click GameUIController.BtnBackToMenu");
        Assert.Contains("window: _Menu_Main\n", Game.Run("show"));
        Assert.Equal(GameController.EStates.Menu, Game.Controller.FSMGetState());
    }
}
