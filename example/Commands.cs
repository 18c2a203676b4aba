// The engine's part: takes the typed commands (frames, touches, clicks, keys and contacts) and prints
// one status line after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BondEvent.Room;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Printed once before the first status line and added to the error for an unknown command, so
    /// it has to list every case that the switch in Run accepts.
    /// </summary>
    public const string Help = "commands: wait SECONDS | press | release | click PANEL/BUTTON | key NAME (Space, Delete, Escape) | hit NAME (Trampoline, SuperTrampoline, Floor) | goal | quit";

    /// <summary>The player of the level now loaded, or null.</summary>
    public static Player Player()
    {
        // When there is no current area, the result is null instead of an exception, so every
        // caller checks it before use.
        Area area = GameSceneManager.Instance.GetNowSceneArea();
        return area == null ? null : area.GetPlayer();
    }

    /// <summary>Runs one command line; the answer is null, or what was wrong with it.</summary>
    public static string Run(string line)
    {
        // A count of 2 keeps all the text after the first word as one argument, so a path such as
        // UI_Lobby/Start stays whole. A blank or all-space line gives no words and returns with no
        // error.
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return null;
        // The argument is trimmed again so that extra spaces after the command word never reach
        // the parsers. With no argument it is the empty string.
        string argument = words.Length > 1 ? words[1].Trim() : "";
        // Looked up once per command. Only hit and goal use it, and both give an error when it is
        // null.
        Player player = Player();
        switch (words[0])
        {
            case "wait":
                float seconds;
                // InvariantCulture reads the decimal point as a dot on any system locale, so wait
                // 1.5 means one and a half seconds. Negative values are refused, but wait 0
                // passes.
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                    return "wait takes a number of seconds, e.g. wait 1.5";
                Engine.Run(seconds);
                return null;
            case "press":
            case "release":
                PlayerController controller = PlayerController.Current;
                if (controller == null) return "there is no touch area yet";
                // Any open panel other than UI_Game counts as covering the touch area, and the
                // first one in Scenes.Panels order is named. For example, with UI_Lose open, press
                // answers "the touch area is behind UI_Lose".
                string cover = Scenes.Panels.FirstOrDefault(panel => panel != "UI_Game" && UIManager.Instance.IsOpend(panel));
                if (cover != null) return "the touch area is behind " + cover;
                bool press = words[0] == "press";
                // The engine's held-mouse flag is changed first, and then the controller gets a
                // fresh PointerEventData on the current EventSystem for the matching down or up
                // handler.
                Engine.HoldMouse(press);
                if (press) controller.OnPointerDown(new PointerEventData(EventSystem.current));
                else controller.OnPointerUp(new PointerEventData(EventSystem.current));
                return null;
            case "click":
                // The path is relative to the object that carries UIManager, which Scenes.Boot
                // puts on the Canvas, so click UI_Lobby/Start finds the lobby's Start button.
                Transform found = UIManager.Instance.transform.Find(argument);
                Button button = found == null ? null : found.GetComponent<Button>();
                // A button under an inactive panel is refused. onClick is then invoked directly,
                // with no pointer event, just as when its listeners are called from code.
                if (button == null || !button.gameObject.activeInHierarchy) return "no button '" + argument + "' on screen";
                button.onClick.Invoke();
                return null;
            case "key":
                KeyCode key;
                // Parsing ignores case, so key space works. Enum.TryParse also accepts digit
                // strings such as 999 that name no member, and IsDefined rejects those.
                if (!Enum.TryParse(argument, true, out key) || !Enum.IsDefined(typeof(KeyCode), key)) return "unknown key '" + argument + "'";
                Engine.PressKey(key);
                // Unlike press and release, a key runs one engine step right after it is pressed.
                Engine.Step();
                return null;
            case "hit":
                // GameObject.Find takes a name or a slash path, such as Trampoline,
                // SuperTrampoline or Floor from Scenes.Level, and the object must carry a
                // Collider.
                GameObject target = GameObject.Find(argument);
                Collider other = target == null ? null : target.GetComponent<Collider>();
                if (player == null || other == null) return "nothing called '" + argument + "' to hit";
                // The player's side of the contact is always the collider on its Body child, which
                // Scenes.Level builds as a CapsuleCollider.
                Engine.Contact(player.transform.Find("Body").GetComponent<Collider>(), other);
                return null;
            case "goal":
                GameObject net = GameObject.Find("Basket/Net");
                if (player == null || net == null) return "there is no basket";
                // The ball is reported as entering the net's trigger collider without being moved
                // there, so scoring can be tested apart from throwing.
                Engine.Trigger(net.GetComponent<Collider>(), player.ball.GetComponent<Collider>());
                return null;
            default:
                return "unknown command '" + words[0] + "'; " + Help;
        }
    }

    /// <summary>
    /// Describes one open panel as NAME(part; part): the loading progress text, the lobby's level
    /// icon states and the names of the buttons found under it, e.g. UI_Lose(buttons: Replay,
    /// Skip).
    /// </summary>
    private static string Panel(string name)
    {
        Transform panel = UIManager.Instance.transform.Find(name);
        List<string> parts = new List<string>();
        if (name == "UI_Loading") parts.Add(panel.Find("Progress").GetComponent<Text>().text);
        if (name == "UI_Lobby")
        {
            parts.Add("levels: " + string.Join(", ", panel.GetComponentsInChildren<EachLevel>().Select(level =>
                level.transform.Find("OnPlay").gameObject.activeSelf ? "playing"
                : level.transform.Find("Passed").gameObject.activeSelf ? "passed" : "not passed")));
        }
        Button[] buttons = panel.GetComponentsInChildren<Button>();
        if (buttons.Length > 0) parts.Add("buttons: " + string.Join(", ", buttons.Select(b => b.name)));
        return name + "(" + string.Join("; ", parts) + ")";
    }

    public static string Status()
    {
        // Open panels appear in Scenes.Panels order, separated by spaces. If none is open, the
        // line says none.
        string panels = string.Join(" ", Scenes.Panels.Where(UIManager.Instance.IsOpend).Select(Panel));
        string line = "[status] open: " + (panels == "" ? "none" : panels)
            + " | area " + PublicInfos.Instance.AreaID + " level " + PublicInfos.Instance.LevelIndex
            + " | rolls " + (GamePlay.Instance != null ? GamePlay.Instance.RollCount.ToString() : "-");
        Player player = Player();
        if (player != null)
        {
            // The true argument also searches inactive children. AnimationID is the integer
            // parameter whose value picks the Animator state in Scenes.Level. Tilt is the angle in
            // whole degrees between the player's up and world up: 0 when upright, 180 when upside
            // down.
            line += " | anim " + player.GetComponentInChildren<Animator>(true).GetInteger("AnimationID")
                + " | height " + player.transform.position.y.ToString("F2", CultureInfo.InvariantCulture)
                + " | tilt " + Vector3.Angle(player.transform.up, Vector3.up).ToString("F0", CultureInfo.InvariantCulture);
        }
        // The invariant culture prints a time scale of one half as 0.5 on every locale.
        return line + " | time x" + Time.timeScale.ToString(CultureInfo.InvariantCulture);
    }
}
