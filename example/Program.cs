// The host: builds the game's scene and runs the engine stand-in's frames at 60 per second while
// it reads commands from standard input, one a line (see README).
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

var scene = new GameScene();
string line;
while ((line = Console.ReadLine()) != null)
{
    // Blank lines are skipped; every other line is echoed first with a "> " prefix, so each
    // command's output follows it.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    Console.WriteLine("> " + line);
    // Word i as an invariant-culture float, or 0 when the word is missing or not a number: "click
    // Play 5" gives x 5 and y 0.
    float Number(int i) => words.Length > i && float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : 0;
    switch (words[0])
    {
        // One press and one frame of 1/60 s, so GameManager.Update can see the button go down.
        case "tap":
            Input.PressMouseButton(0);
            EngineLoop.Frame(1f / 60);
            break;
        // Key names parse case-insensitively; an unknown name, or none, falls through to the
        // unknown-command message.
        case "key" when words.Length > 1 && Enum.TryParse<KeyCode>(words[1], true, out var key):
            Input.PressKey(key);
            EngineLoop.Frame(1f / 60);
            break;
        case "wait":
            // A missing or unreadable length passes 0 to EngineLoop.Run.
            EngineLoop.Run(Number(1));
            break;
        // Without a name, click also ends as an unknown command.
        case "click" when words.Length > 1:
            if (!scene.Click(words[1], Number(2), Number(3))) Console.WriteLine("No active object named " + words[1]);
            break;
        case "fall":
            scene.Ball.GetComponent<Rigidbody>().useGravity = true;
            break;
        case "offline":
        case "online":
            Application.internetReachability = words[0] == "online" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            break;
        case "show":
            Show();
            break;
        default:
            Console.WriteLine("Unknown command: " + line);
            break;
    }
}

void Show()
{
    var data = DataManager.Instance;
    Console.WriteLine($"state {GameManager.Instance.gameState}, time scale {Time.timeScale}, ball {scene.Ball.transform.position}, " +
        $"speed {data.actualSpeed:F2}, taps {data.tapCounter}, seconds {data.secondsPlayedPerRun}, best {data.maxDistance}, " +
        $"theme {scene.Themes.colorIndex}, quality {QualitySettings.GetQualityLevel()}");
    // A walk starts only at root objects; Print recurses into their children.
    foreach (var root in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(o => o.transform.parent == null)) Print(root, 0);
}

void Print(GameObject go, int depth)
{
    // An inactive object is left out together with everything under it.
    if (!go.activeSelf) return;
    // Components of other types map to null and are dropped, so an object with none of these
    // prints its name alone.
    var shown = go.GetComponents<Component>().Select(c => c switch
    {
        TMP_Text t => $"\"{t.text}\" {t.color}",
        Text t => $"\"{t.text}\"",
        TextMesh t => $"\"{t.text}\" {t.color}",
        Image i => $"{i.color} fill {i.fillAmount:F2}",
        Button b => b.enabled && b.interactable ? "[button]" : "[button, disabled]",
        MeshRenderer r => string.Join(" ", r.materials.Select(m => $"{m.name} {m.color} fog {m.GetColor("_FogColor")}")),
        UniWebView w => $"web view {w.Url} {(w.Shown ? "shown" : "hidden")} {w.Frame.width}x{w.Frame.height}, page {w.Page?.Length ?? 0} chars",
        _ => null
    }).Where(s => s != null);
    Console.WriteLine(new string(' ', 2 * depth) + go.name + " " + string.Join(" ", shown));
    for (int i = 0; i < go.transform.childCount; i++) Print(go.transform.GetChild(i).gameObject, depth + 1);
}
