// The start: builds the scene, runs one frame, then reads one command a line from standard input and runs a frame after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using com.syderex.ShootAndDunk;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Builds the scene and runs one frame before any command is read.
    /// </summary>
    public static void Main()
    {
        Scene.Build();
        Engine.Step();
        Console.WriteLine("Ready. Commands: click TYPE.METHOD, tap PATH, slide NAME VALUE, press, release, wait SECONDS, ok, cancel, show, quit");
        string line;
        // Ends at end of input, when ReadLine gives null, or on a line that is exactly quit once
        // trimmed.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string output = Run(line);
            if (output.Length > 0) Console.Write(output);
            Engine.Step();
        }
    }

    // Runs one command; returns what `show` prints, or an error.
    public static string Run(string line)
    {
        // Only spaces separate words, and runs of spaces give no empty words; a blank line returns
        // at once and prints nothing.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click":
                string[] parts = arg.Split('.');
                // Takes the first live component whose short type name equals the part before the
                // dot; with no match, target and method are both null.
                MonoBehaviour target = Engine.Live<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == parts[0]);
                MethodInfo method = target?.GetType().GetMethod(parts[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method == null) return "No " + arg + " on screen.\n";
                // Invoked with no arguments, so only parameterless methods can be clicked; private
                // ones are found too.
                method.Invoke(target, null);
                break;
            case "tap":
                GameObject obj = Find(arg);
                if (obj == null) return "Nothing at " + arg + ".\n";
                // Reaches every component on that object with an OnClick method, such as UIToggle
                // or UIEventListener.
                obj.SendMessage("OnClick");
                break;
            case "slide":
                UISlider slider = GameObject.Find(arg)?.GetComponent<UISlider>();
                if (slider == null) return "No slider " + arg + ".\n";
                // Read with a dot as decimal point whatever the culture; in the UISlider stub an
                // unchanged value fires no handler.
                slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                break;
            case "press":
            case "release":
                // Press holds Mouse0 down and release lets it go; the state lasts across frames
                // until the opposite command.
                Input.SetButton("Mouse0", words[0] == "press");
                break;
            case "wait":
                // Seconds divided by the frame time, rounded to the nearest whole frame count;
                // zero or less runs no frames, and Main's usual frame comes on top.
                for (int i = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Engine.FrameTime); i > 0; i--) Engine.Step();
                break;
            case "ok":
            case "cancel":
                KM3rdSDKManager.Instance.Answer(words[0] == "ok");
                break;
            case "show":
                return Show();
            default:
                return "Unknown command: " + words[0] + "\n";
        }
        return "";
    }

    // An active object by name, then child names or indices: ShopAvatars/2.
    static GameObject Find(string path)
    {
        // For ShopAvatars/2 the first name goes to GameObject.Find and each later one steps down
        // one level.
        string[] names = path.Split('/');
        Transform t = GameObject.Find(names[0])?.transform;
        foreach (string name in names.Skip(1))
        {
            if (t == null) return null;
            // A number picks the child at that index, active or not, and past the end gives null;
            // any other name picks the first active child of that name, so a child named with
            // digits can't be reached.
            t = int.TryParse(name, out int i) ? (i < t.childCount ? t.GetChild(i) : null)
                : t.Cast<Transform>().FirstOrDefault(c => c.name == name && c.gameObject.activeSelf);
        }
        return t?.gameObject;
    }

    static string Show()
    {
        var s = new StringBuilder();
        // Expects UI Root with the menu windows under its first child and popups as its later
        // children, as Scene.Build lays them out.
        Transform ui = GameObject.Find("UI Root").transform;
        s.AppendLine("window: " + string.Join(", ", ui.GetChild(0).Cast<Transform>().Where(w => w.gameObject.activeSelf).Select(w => w.name)));
        // Skip(1) over UI Root's children passes the menu holder; Skip(1) on the popup's list
        // drops the popup itself, whose Transform comes first.
        foreach (Transform popup in ui.Cast<Transform>().Skip(1).Where(p => p.gameObject.activeSelf))
            s.AppendLine("popup: " + popup.name + " " + string.Join(" ", popup.GetComponentsInChildren<Transform>().Skip(1).Select(c => c.name)));
        // Price labels print with their store items below; parent names tell apart same-named
        // labels such as the two LblScore.
        foreach (UILabel l in ui.GetComponentsInChildren<UILabel>().Where(l => l.name != "Price"))
            s.AppendLine("  " + l.transform.parent.name + "/" + l.name + ": " + l.text);
        foreach (UITexture t in ui.GetComponentsInChildren<UITexture>().Where(t => t.enabled))
            s.AppendLine("  texture: " + t.name);
        foreach (UISlider sl in ui.GetComponentsInChildren<UISlider>())
            s.AppendLine("  " + sl.name + ": " + sl.value.ToString("0.00", CultureInfo.InvariantCulture));
        foreach (UIToggle t in ui.GetComponentsInChildren<UIToggle>())
        {
            UIItemAvatar a = t.GetComponent<UIItemAvatar>();
            UIItemBallFX f = t.GetComponent<UIItemBallFX>();
            // A store item shows its avatar or effect, its price, and locked while its Lock object
            // is active; any other toggle shows its name.
            string item = a != null ? $"{a.playerAvatar} price {a.price}{(a.lockObj.activeSelf ? " locked" : "")}"
                : f != null ? $"{f.ballFX} price {f.price}{(f.lockObj.activeSelf ? " locked" : "")}" : t.name;
            s.AppendLine("  [" + (t.value ? "x" : " ") + "] " + item);
        }
        GameController game = GameController.Instance;
        Player player = game.player;
        s.AppendLine($"game: {game.gameType} {game.FSMGetState()}, score {game.score}, medals {game.badgesCount}, time scale {Time.timeScale}");
        s.AppendLine($"player: {player.name} {player.FSMGetState()} ({player.curAnimator.stateName}) at {player.transform.position}, hand {player.dunkTriggerObj.transform.position}");
        // The filter drops destroyed platforms still held in the list.
        foreach (BasketPlatform p in game.basketPlatformList.Where(p => p))
            s.AppendLine($"platform {p.name}: {p.leftPoint} to {p.rightPoint}, hoop {(p.basketObj.activeSelf ? "" : "hidden ")}at {p.basketObj.transform.position}");
        // Bridge instances are recognised by the name Instantiate gives copies of the Bridge
        // prefab.
        foreach (BoxCollider2D b in Engine.Live<BoxCollider2D>().Where(b => b.name == "Bridge(Clone)"))
            s.AppendLine($"bridge from {b.bounds.min.x:0.00} to {b.bounds.max.x:0.00}");
        foreach (Transform t in player.GetComponentsInChildren<Transform>().Where(t => t.name == "PowerBar(Clone)"))
            s.AppendLine($"power bar {t.localScale.y:0.00}");
        foreach (Transform t in Engine.Live<Transform>().Where(t => t.CompareTag("Badge")))
            s.AppendLine("badge at " + t.position);
        foreach (Transform t in Engine.Live<HUDGameObject>().Select(h => h.transform))
            s.AppendLine($"text {t.name} at {t.position}, alpha {t.GetComponent<SpriteRenderer>().color.a:0.00}");
        SoundController sound = SoundController.Instance;
        AudioSource fx = sound.GetComponent<AudioSource>();
        // The effect source prints none unless playing; an unset music clip prints an empty name.
        s.AppendLine($"sound: {(fx.isPlaying ? fx.clip.name + (fx.loop ? " (loop)" : "") : "none")} at {fx.volume:0.00}, music {sound.bgAudioSource.clip?.name} at {sound.bgAudioSource.volume:0.00}");
        if (KM3rdSDKManager.Instance.dialogMessage != null) s.AppendLine("dialog: " + KM3rdSDKManager.Instance.dialogMessage);
        return s.ToString();
    }
}
