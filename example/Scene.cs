// Unity's part: the scene and the prefabs, built in code as the editor would have set them up.
// Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using com.syderex.ShootAndDunk;
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// The child is attached without keeping its world position, so x and y are local to the
    /// parent; z is always 0.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    /// <summary>
    /// Fields are set only after AddComponent returns, so anything the component does while being
    /// added sees them at their defaults.
    /// </summary>
    static T Add<T>(GameObject go, Action<T> set = null) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    static BoxCollider2D Box(GameObject go, float w, float h, float ox = 0f, float oy = 0f, bool trigger = false)
    {
        // Size w by h centred on the offset; the bridge's 0.2 by 0.02 at (0.1, -0.01) spans x 0 to
        // 0.2 and y -0.02 to 0.
        return Add<BoxCollider2D>(go, b => { b.size = new Vector2(w, h); b.offset = new Vector2(ox, oy); b.isTrigger = trigger; });
    }

    static GameObject Sprite(GameObject go)
    {
        Add<SpriteRenderer>(go);
        return go;
    }

    // Platform tops are at y 0 and 6 wide; the hoop hangs 2 left of the centre, 9 above the top
    // before GameController's offset, with the board behind it.
    static BasketPlatform PlatformPrefab()
    {
        GameObject root = Sprite(Engine.NewAsset("BasketPlatform"));
        root.layer = LayerMask.NameToLayer("Level");
        // The box spans local x -3 to 3 and y 0 to 10, so a platform at the origin reads leftPoint
        // (-3, 10) and rightPoint (3, 10); the hoop at y 19 is 9 above that top.
        Box(root, 6f, 10f, 0f, 5f);
        GameObject basket = Sprite(Make("Basket", root, -2f, 19f));
        // BallTrigger and DunkTrigger know the hoop by this tag; its box is a trigger so the ball
        // passes through.
        basket.tag = "Basket";
        Box(basket, 1.2f, 0.4f, 0f, 0f, true);
        // The board sits 0.8 right of the hoop; its tag makes DunkTrigger call HitBoard, and its
        // box is solid.
        GameObject board = Sprite(Make("Board", basket, 0.8f));
        board.tag = "Board";
        Box(board, 0.2f, 3.3f, 0f, -0.15f);
        // Added last, once basketObj exists, because HideBasketObj acts on that object.
        return Add<BasketPlatform>(root, p => p.basketObj = basket);
    }

    static GameObject PlayerPrefab(EPlayerAvatar avatar, GameObject ball, GameObject powerBar)
    {
        // One prefab per avatar, named after the value; all share the same ball and power bar
        // prefabs.
        GameObject root = Engine.NewAsset(avatar.ToString());
        Sprite(Make("Basketball", root, 0.5f, 1.5f));
        GameObject throwPoint = Make("ThrowPoint", root, 0.5f, 2f);
        GameObject hand = Make("DunkHand", root, 0.4f, 2.5f);
        // A small trigger, so DunkTrigger's OnTriggerEnter2D fires for the hoop, the board and
        // badges.
        Box(hand, 0.4f, 0.4f, 0f, 0f, true);
        Add<DunkTrigger>(hand);
        Animator animator = Add<Animator>(root);
        // Kinematic, so gravity does not pull the player.
        Rigidbody2D body = Add<Rigidbody2D>(root, b => b.isKinematic = true);
        Add<Player>(root, p =>
        {
            p.ballPrefab = ball;
            p.throwPoint = throwPoint.transform;
            p.throwPowerBarPrefab = powerBar;
            p.dunkTriggerObj = hand;
            p.curAnimator = animator;
            p.curRigidbody = body;
        });
        return root;
    }

    static UILabel Label(string name, GameObject parent) => Add<UILabel>(Make(name, parent));

    static UIToggle Toggle(string name, GameObject parent, int group) => Add<UIToggle>(Make(name, parent), t => t.group = group);

    static GameObject Panel(string name, GameObject parent)
    {
        GameObject panel = Make(name, parent);
        Add<UIPanel>(panel);
        return panel;
    }

    /// <summary>
    /// Builds a store item: a grouped toggle on the root, and Sprite, Price and Lock children
    /// handed to set, which fills the item component's fields.
    /// </summary>
    static GameObject StoreItemPrefab<T>(string name, int group, Action<T, UISprite, UILabel, GameObject> set) where T : MonoBehaviour, new()
    {
        GameObject root = Engine.NewAsset(name);
        Add<UIToggle>(root, t => t.group = group);
        UISprite sprite = Add<UISprite>(Make("Sprite", root));
        // Named Price so Program.Show leaves it out of its label list.
        UILabel price = Label("Price", root);
        GameObject lockObj = Make("Lock", root);
        Add<T>(root, item => set(item, sprite, price, lockObj));
        return root;
    }

    static GameObject Popup(string name, GameObject parent)
    {
        GameObject popup = Make(name, parent);
        // BtnClose becomes the popup's exit button, and every popup starts inactive.
        GameObject close = Make("BtnClose", popup);
        Add<PopupController>(popup, p => { p.exitButton = close.transform; p.exitAnimationName = "exit"; });
        popup.SetActive(false);
        return popup;
    }

    public static void Build()
    {
        // Prefabs.
        GameObject ball = Sprite(Engine.NewAsset("Ball"));
        Add<Rigidbody2D>(ball, b => b.gravityScale = 2.55f);
        Box(ball, 0.5f, 0.5f, 0f, 0f, true);
        Add<BallTrigger>(ball);
        GameObject powerBar = Sprite(Engine.NewAsset("PowerBar"));
        // Each EBasketballFX value gets a prefab at a path such as _Prefabs/FX/FxFire.
        foreach (EBasketballFX fx in Enum.GetValues(typeof(EBasketballFX)))
            Resources.Register("_Prefabs/FX/" + fx, Sprite(Engine.NewAsset(fx.ToString())));
        // Likewise _Prefabs/Players/AvatarPanda and so on, one per EPlayerAvatar value.
        foreach (EPlayerAvatar avatar in Enum.GetValues(typeof(EPlayerAvatar)))
            Resources.Register("_Prefabs/Players/" + avatar, PlayerPrefab(avatar, ball, powerBar));
        GameObject bridge = Sprite(Engine.NewAsset("Bridge"));
        bridge.layer = LayerMask.NameToLayer("Level");
        Box(bridge, 0.2f, 0.02f, 0.1f, -0.01f);
        GameObject badge = Sprite(Engine.NewAsset("Badge"));
        // Both triggers and Program.Show find badges by this tag.
        badge.tag = "Badge";
        Box(badge, 1f, 1f, 0f, 0f, true);
        GameObject hudText = Sprite(Engine.NewAsset("HUDText+1"));
        Add<HUDGameObject>(hudText);
        GameObject popTutButtons = Engine.NewAsset("PopupTutButtons");
        Add<UIPopupTutButtons>(popTutButtons);
        // Avatars use group 10 and ball effects 11, so ticking an item unticks only others of its
        // kind.
        GameObject avatarItem = StoreItemPrefab<UIItemAvatar>("UIItemAvatar", 10, (i, s, l, o) => { i.spriteAvatar = s; i.lblPrice = l; i.lockObj = o; });
        GameObject fxItem = StoreItemPrefab<UIItemBallFX>("UIItemBallFX", 11, (i, s, l, o) => { i.spriteBallFX = s; i.lblPrice = l; i.lockObj = o; });

        // Scene.
        GameObject camera = Make("Main Camera", null, 0f, 3f);
        FollowCamera followCamera = Add<FollowCamera>(camera);
        GameObject sound = Make("SoundController");
        // Effects play on the AudioSource of the SoundController object, music on its BgMusic
        // child.
        Add<AudioSource>(sound);
        AudioSource music = Add<AudioSource>(Make("BgMusic", sound));
        Add<SoundController>(sound, s =>
        {
            s.bgAudioSource = music;
            // Clips follow the ESoundFX order, so ESoundFX.Goal is index 1 and gets the clip named
            // Goal.
            s.soundClips = Array.ConvertAll(Enum.GetNames(typeof(ESoundFX)), n => new AudioClip(n));
            s.bgMusicClips = new[] { new AudioClip("BgMusic1"), new AudioClip("BgMusic2") };
        });
        Add<GameController>(Make("GameController"), g =>
        {
            g.followCamera = followCamera;
            g.basketPlatformPrefab = PlatformPrefab();
            g.bridgePrefab = bridge;
            g.badgePrefab = badge;
            g.hudTextPrefab = hudText;
            g.basketPlatformList = new List<BasketPlatform>();
            g.removeObjPool = new List<GameObject>();
        });

        GameObject uiRoot = Make("UI Root");
        // Menus must be UI Root's first child: Program.Show reads windows from GetChild(0) and
        // treats later children as popups.
        GameObject menus = Make("Menus", uiRoot);
        GameObject main = Panel("_Menu_Main", menus);
        GameObject game = Panel("_Menu_Game", menus);
        GameObject gameOver = Panel("_Menu_GameOver", menus);
        GameObject tutorial = Panel("_Menu_Tutorial", menus);
        GameObject store = Panel("_Menu_Store", menus);
        GameObject settings = Panel("_Menu_Settings", menus);

        // The shop popup: OpenPopup shows it, OpenShopPopup shows it on the gold tab.
        GameObject shop = Popup("ShopPopup", uiRoot);
        GameObject tabs = Make("Tabs", shop);
        UIToggle goldTab = Toggle("TabGold", tabs, 2);
        // Ticking TabItems unticks the other group 2 tab, and with the gold grid hidden the shop
        // opens on its items.
        Toggle("TabItems", tabs, 2).Set(true);
        GameObject goldGrid = Make("GoldGrid", shop);
        goldGrid.SetActive(false);
        GameObject itemGrid = Make("ItemGrid", shop);
        Add<ToggleGrid>(tabs, t => { t.goldTab = goldTab; t.goldGrid = goldGrid; t.itemGrids = new[] { itemGrid }; });
        Add<OpenPopup>(Make("BtnShop", main), o => o.targetPopup = shop.transform);
        Add<OpenShopPopup>(Make("BtnGold", main), o => { o.targetPopup = shop.transform; o.targetTab = tabs.transform; });

        UITexture texShoot = Add<UITexture>(Make("TexTutShoot", tutorial));
        UITexture texDunk = Add<UITexture>(Make("TexTutDunk", tutorial));
        UISlider sldSoundFX = Add<UISlider>(Make("SliderSoundFX", settings));
        UISlider sldBGMusic = Add<UISlider>(Make("SliderBGMusic", settings));
        // Placed on UI Root, so Show's scans of UI Root reach the labels, textures, sliders and
        // toggles made here.
        GameUIController ui = Add<GameUIController>(uiRoot, u =>
        {
            u.menuUIParentObj = menus.transform;
            u.backgroundController = Add<BackgroundController>(Make("Background"));
            u.uiInsParent = uiRoot;
            u.hudTextPrefab = hudText;
            u.popTutButtons = popTutButtons;
            u.lblScoreTitle = Label("LblScoreTitle", game);
            u.lblScore = Label("LblScore", game);
            u.lblScoreBadge = Label("LblBadges", game);
            // A second LblScore, under the game-over window; Show prints parent and name to keep
            // them apart.
            u.lblScoreGameOver = Label("LblScore", gameOver);
            u.lblScoreBest = Label("LblBest", gameOver);
            u.texTutShoot = texShoot;
            u.texTutDunk = texDunk;
            u.sldSoundFX = sldSoundFX;
            u.sldBGMusic = sldBGMusic;
            u.UIItemPlayerAvatarPrefab = avatarItem;
            u.parentUIItemPlayer = Make("ShopAvatars", store);
            u.UIItemBallFXPrefab = fxItem;
            u.parentUIItemBallFX = Make("ShopBallFX", store);
            u.lblScoreBadgeStore = Label("LblBadges", store);
            // The two store tabs share group 1 and exclude each other.
            u.toggleTabAvatar = Toggle("TabAvatars", store, 1);
            u.toggleTabBadges = Toggle("TabBadges", store, 1);
        });
        // Wired once GameUIController exists; sliders start at 1 and call the handler only when
        // the value changes.
        sldSoundFX.onChange = ui.Slider_SoundFX_ValueChanged;
        sldBGMusic.onChange = ui.Slider_BGMusic_ValueChanged;
    }
}
