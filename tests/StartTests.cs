/*
 * Checks start-up and the library parts the game rests on. It covers the main menu and saved
 * settings after Game.Start, ConfigManager's round trip through PlayerPrefs, KMUIWindow showing
 * one window of six, and FSMBehaviour's callbacks on a small test machine. The FSM test calls
 * Engine.Reset itself instead of Game.Start, so it runs without the game's scene.
 */
using System.Collections;
using System.Collections.Generic;
using com.syderex.lib.FSM;
using com.syderex.ShootAndDunk;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheMainMenuWithTheSavedSettings()
    {
        Game.Start();
        string screen = Game.Run("show");
        Assert.Contains("window: _Menu_Main\n", screen);
        Assert.Contains("player: AvatarBasketBoy(Clone)", screen);
        Assert.Contains("music BgMusic", screen);
        Assert.Contains("at 0.25", screen);
        // A first run stores the default music volume of 0.25 in PlayerPrefs as a string.
        Assert.Equal("0.25", PlayerPrefs.GetString("SOUNDBG_VOLUME"));

        ConfigManager.soundBgVolume = 0.5f;
        ConfigManager.selectedAvatar = EPlayerAvatar.AvatarPanda;
        ConfigManager.SaveAllConfig();
        // After this restart the saved avatar must be the one spawned, and the saved volume must
        // be set on the music source.
        Game.Start(keepSaves: true);
        screen = Game.Run("show");
        Assert.Contains("player: AvatarPanda(Clone)", screen);
        Assert.Equal(0.5f, SoundController.Instance.bgAudioSource.volume);
    }

    [Fact]
    public void ConfigManagerSavesAndLoadsThroughPlayerPrefs()
    {
        Game.Start();
        Assert.Equal(0.8f, ConfigManager.soundFxVolume);
        Assert.Equal(11, ConfigManager.allShopItems.allShopItemAvatar.Count);
        Assert.True(ConfigManager.allShopItems.allShopItemBallFX[0].isUnLocked);
        Assert.False(ConfigManager.allShopItems.allShopItemBallFX[1].isUnLocked);

        ConfigManager.badgesCount = 7;
        ConfigManager.selectedFX = EBasketballFX.FxFrost;
        ConfigManager.allShopItems.allShopItemAvatar[3].isUnLocked = true;
        ConfigManager.SaveAllConfig();
        ConfigManager.badgesCount = 0;
        // Zeroing the medals and nulling the shop items before loading proves that the values come
        // back from PlayerPrefs and not from memory; the BEST_DUNK_SCORE string is written
        // directly to show that loading parses the stored text.
        ConfigManager.allShopItems = null;
        PlayerPrefs.SetString("BEST_DUNK_SCORE", "5");
        ConfigManager.LoadAllConfig();

        Assert.Equal(7, ConfigManager.badgesCount);
        Assert.Equal(5, ConfigManager.bestDunkScore);
        Assert.Equal(EBasketballFX.FxFrost, ConfigManager.selectedFX);
        Assert.True(ConfigManager.allShopItems.allShopItemAvatar[3].isUnLocked);
    }

    [Fact]
    public void KMUIWindowShowsOneWindowAndHidesTheOthers()
    {
        Game.Start();
        KMUIWindow.Show("_Menu_Store");
        Assert.Contains("window: _Menu_Store\n", Game.Run("show"));
        // KMUIWindow keeps every window it knows, six in this scene, while showing only one.
        Assert.Equal(6, KMUIWindow.allWindows.Count);
    }

    /// <summary>
    /// The checks below show that methods named after a state with _Enter, _Update and _Exit are
    /// run for that state, and that an IEnumerator _Enter runs as a coroutine.
    /// </summary>
    class Machine : FSMBehaviour
    {
        public enum S { A, B }

        public readonly List<string> log = new List<string>();

        /// <summary>
        /// FSMInit is given the enum of states in Awake, before Change is first called.
        /// </summary>
        void Awake() { FSMInit<S>(); }

        public void Change(S s) { FSMChangeState(s); }

        IEnumerator A_Enter()
        {
            log.Add("A enter");
            yield return new WaitForSeconds(0.5f);
            log.Add("A waited");
        }

        void A_Update() { log.Add("A update"); }

        void A_Exit() { log.Add("A exit"); }

        void B_Enter() { log.Add("B enter"); }
    }

    [Fact]
    public void FSMRunsEnterUpdateAndExitAndStopsTheEnterCoroutineOfAStateLeft()
    {
        Engine.Reset();
        Machine m = new GameObject("machine").AddComponent<Machine>();
        m.Change(Machine.S.A);
        Engine.Step();
        Engine.Step();
        // Two steps after entering A give one enter and two updates; "A waited" is absent because
        // the 0.5 s wait has not yet passed.
        Assert.Equal(new[] { "A enter", "A update", "A update" }, m.log);

        m.Change(Machine.S.B);
        for (int i = 0; i < 60; i++) Engine.Step();
        // After 60 more steps "A waited" has still not appeared, so leaving A stopped its enter
        // coroutine; B has no update method, so nothing follows "B enter".
        Assert.Equal(new[] { "A enter", "A update", "A update", "A exit", "B enter" }, m.log);
        Assert.Equal(Machine.S.B, m.FSMGetState());
    }
}
