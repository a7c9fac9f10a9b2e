using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Starts the game and plays the keyboard and gamepad from standard input, one command a line:
// wait <seconds> | axis <name> <value> | down <button> | up <button> | press <button> | key <KeyCode> <0|1> | quit,
// and the mouse and the editor: click <button or row> | set <control> <value> | scene <name>
public static class Program
{
    public static void Main()
    {
        Scenes.Boot();
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            switch (words[0])
            {
                case "wait":
                    Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    Console.WriteLine(Status());
                    break;
                case "axis": Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); break;
                case "down": Input.SetButton(words[1], true); break;
                case "up": Input.SetButton(words[1], false); break;
                case "press": Input.SetButton(words[1], true); Engine.Step(); Input.SetButton(words[1], false); break;
                case "key": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]), words[2] == "1"); break;
                case "click": Click(string.Join(" ", words.Skip(1))); Show(); break;
                case "set": Set(string.Join(" ", words.Skip(1).SkipLast(1)), words[words.Length - 1]); Show(); break;
                case "scene": SceneManager.LoadScene(words[1]); Show(); break;
                case "quit": return;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
    }

    // A mouse click as the event system makes it: on the topmost (last drawn) active, interactable button of that name or label, else on the active list row showing that text.
    static void Click(string name)
    {
        var button = UnityEngine.Object.FindObjectsOfType<Button>().LastOrDefault(b => (b.name == name || b.GetComponentInChildren<Text>()?.text == name) && b.interactable);
        var row = UnityEngine.Object.FindObjectsOfType<ItemView>().LastOrDefault(v => v.GetComponentInChildren<Text>()?.text == name);
        if (button) button.onClick.Invoke();
        else if (row) row.OnPointerDown(new PointerEventData());
        else Console.WriteLine("no button or row: " + name);
    }

    // Chooses or drags the active control of that name: a dropdown's option index, a slider's or scrollbar's value, a toggle's 0|1.
    static void Set(string name, string value)
    {
        switch (UnityEngine.Object.FindObjectsOfType<Selectable>().LastOrDefault(c => c.name == name))
        {
            case Dropdown d: d.value = int.Parse(value); break;
            case Slider s: s.value = float.Parse(value, CultureInfo.InvariantCulture); break;
            case Scrollbar s: s.value = float.Parse(value, CultureInfo.InvariantCulture); break;
            case Toggle t: t.isOn = value == "1"; break;
            default: Console.WriteLine("no control: " + name); break;
        }
    }

    // Runs the frame of the click and the next one (where a scene it loads starts), then prints the status and the labels of the menu screen, the HUD's open screens and its item view.
    static void Show()
    {
        Engine.Step();
        Engine.Step();
        Console.WriteLine(Status());
        var manager = ManagerClass.Instance ? ManagerClass.Instance.transform.root : null;
        var screens = new[] { Scenes.hud.ItemUi, Scenes.hud.SkillUi, Scenes.hud.pause_panel, Scenes.hud.ItemView };
        Console.WriteLine("labels: " + string.Join(" | ", UnityEngine.Object.FindObjectsOfType<Text>()
            .Where(t => (t.transform.root != manager || screens.Any(s => t.transform.IsChildOf(s.transform))) && t.text != "").Select(t => t.text)));
    }

    static string Status()
    {
        var map = ManagerClass.Instance && ManagerClass.Instance.currentGameInfo ? ManagerClass.Instance.currentGameInfo.currentMap : null;
        var player = map ? map.instance_player : null;
        var girl = map ? map.instance_girlNpc : null;
        return string.Format(CultureInfo.InvariantCulture, "scene {0} | player {1} stamina {2:F1} hp {3:F1} | girl {4}",
            SceneManager.GetActiveScene().name,
            player ? player.transform.position.ToString() : "-", player ? player.current_stamina : 0, player ? player.current_hp : 0,
            girl ? girl.transform.position.ToString() : "-");
    }
}
