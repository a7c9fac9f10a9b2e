using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

// Starts the game and plays the keyboard and gamepad from standard input, one command a line:
// wait <seconds> | axis <name> <value> | down <button> | up <button> | press <button> | key <KeyCode> <0|1> | quit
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
                case "quit": return;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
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
