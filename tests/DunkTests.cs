/*
 * Plays the dunk mode end to end through the Game harness, which starts a session, clicks named
 * buttons, jumps and advances time by text commands. The tests then check the player's state
 * machine, the controller's score, the rendered screen text, the saved best score and the
 * leaderboard. Each test starts from Game.Start, and the second test calls it again before every
 * case so each jump is judged on its own.
 */
using com.syderex.ShootAndDunk;
using UnityEngine;
using Xunit;

public class DunkTests
{
    [Fact]
    public void AWellTimedJumpDunksAndThePlayerRunsOnToTheNextHoop()
    {
        Game.Start();
        Game.Run("click GameUIController.BtnPlayDunk");
        Assert.Contains("texture: TexTutDunk", Game.Run("show"));
        Game.Run("click GameUIController.BtnTutLetsPlay", "wait 0.5");
        Assert.Equal(Player.EStates.DunkRunning, Game.Player.FSMGetState());
        Assert.True(Game.Player.transform.position.x > 3f);

        Game.Jump();
        Game.Run("wait 0.3");
        Assert.Equal(1, Game.Controller.score);
        Assert.Equal(Player.EStates.DunkHit, Game.Player.FSMGetState());
        Assert.Contains("_Menu_Game/LblScore: 1", Game.Run("show"));

        Game.Run("wait 1");
        Assert.Equal(Player.EStates.DunkRunning, Game.Player.FSMGetState());
        Assert.Equal(0f, Game.Player.transform.position.y, 0.05f);
        // Records the hoop before running on, so the last check proves a new hoop has been placed
        // once the dunk cycle ends.
        Vector3 hoop = Game.Hoop.position;
        Game.Run("wait 0.3");
        Assert.NotEqual(hoop, Game.Hoop.position);
    }

    [Fact]
    public void TheBoardFailsOnlyBeforeADunkAndALandingWithoutADunkEndsTheGame()
    {
        Game.Start();
        Game.Play("BtnPlayDunk");
        Game.Jump();
        Game.Player.HitBoard();
        Assert.Equal(Player.EStates.DunkHit, Game.Player.FSMGetState());

        Game.Start();
        Game.Play("BtnPlayDunk");
        // Jump is called with an argument of 1 instead of the default; the test expects this
        // timing to reach the board before any dunk.
        Game.Jump(1f);
        Assert.Equal(Player.EStates.BoardHit, Game.Player.FSMGetState());
        Game.Run("wait 3");
        Assert.Contains("window: _Menu_GameOver", Game.Run("show"));

        Game.Start();
        Game.Play("BtnPlayDunk");
        Game.Jump(-6f);
        Game.Run("wait 1");
        Assert.Equal(GameController.EStates.GameOver, Game.Controller.FSMGetState());
        Assert.Equal(0, Game.Controller.score);
    }

    [Fact]
    public void RunningOffTheEndOfAShortBridgeEndsTheGameAndSavesTheBestDunkScore()
    {
        Game.Start(seed: 4);
        Game.Play("BtnPlayDunk");
        Game.Jump();
        Game.Run("wait 4");
        Assert.True(Game.Player.transform.position.y < -10f);
        string screen = Game.Run("show");
        Assert.Contains("window: _Menu_GameOver", screen);
        Assert.Contains("_Menu_GameOver/LblBest: 1", screen);
        Assert.Equal("1", PlayerPrefs.GetString("BEST_DUNK_SCORE"));
        Assert.Equal(1, GameCenterController.Instance.scores["lb.syderex.shoot_and_dunk.dunk_score"]);
    }
}
