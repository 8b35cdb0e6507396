// The host: what the Unity engine would do around the scripts in src/. It gives the SceneManager
// the build list, makes scene 0, then reads one command a line and turns it into taps, clicks,
// keys and contacts. Each input has its frame of 1/60 s and one more after it, as a person leaves
// frames between two actions. The prefs are saved at the end.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    const float frameLength = 1f / 60f;

    static void Main()
    {
        PlayerPrefs.Open(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bounce-game-prefs"));
        Start();
        string line;
        while (!Application.quitting && (line = Console.ReadLine()) != null)
            Run(line);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A fresh engine with the build list, in scene 0.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        SceneManager.buildList = new List<(string, Action)> { ("Loading", Scenes.Loading), ("Game", Scenes.Game) };
        SceneManager.Load(0);
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words.FirstOrDefault())
        {
            case null:
                return;
            case "tap":
                Select(null);
                Input.mouseDown = true;
                Frames();
                return;
            case "click":
                Click(arg);
                return;
            case "key":
                if (!Enum.TryParse(arg, out KeyCode key))
                    break;
                Input.keys.Add(key);
                Frames();
                return;
            case "type":
                Text text = Active(arg)?.GetComponent<Text>();
                if (text == null)
                    break;
                text.text = words.Length > 2 ? words[2] : "";
                Frames();
                return;
            case "wait":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                    break;
                for (int i = Math.Max(1, (int)Math.Round(seconds / frameLength)); i > 0 && !Application.quitting; i--)
                    Engine.Frame(frameLength);
                return;
            case "touch":
                if (!Touch(arg, words.Length > 2 ? words[2] : null))
                    break;
                return;
            case "show":
                Engine.Frame(frameLength);
                Show();
                return;
        }
        Console.WriteLine("unknown command or name: " + line);
    }

    // The frame with the input, then one without, unless the game quit.
    static void Frames()
    {
        Engine.Frame(frameLength);
        if (!Application.quitting)
            Engine.Frame(frameLength);
    }

    static void Select(GameObject obj)
    {
        if (EventSystem.current)
            EventSystem.current.currentSelectedGameObject = obj;
    }

    static void Click(string name)
    {
        Button button = Engine.objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null && b.interactable);
        if (button == null)
        {
            Console.WriteLine("no active button that can be clicked: " + name);
            return;
        }
        Select(button.gameObject);
        Input.mouseDown = true;
        try
        {
            button.onClick.Invoke();
        }
        catch (Exception e)
        {
            Debug.Log("[error] " + name + " click: " + e);
        }
        Frames();
    }

    // A tag or name of an active object, "N" for platform N of the level, or "N/TAG" for that
    // platform's child with the tag.
    static GameObject Active(string what)
    {
        string[] parts = what.Split('/');
        GameObject found;
        if (int.TryParse(parts[0], out int n))
        {
            GameObject level = GameObject.FindWithTag("GameController");
            Transform platforms = level ? level.GetComponent<GameController>().platformParent?.transform : null;
            found = platforms != null && n >= 0 && n < platforms.childCount ? platforms.GetChild(n).gameObject : null;
            if (found != null && parts.Length > 1)
                found = found.transform.children.Select(c => c.gameObject).FirstOrDefault(c => c.tag == parts[1]);
        }
        else
            found = GameObject.FindWithTag(what) ?? Engine.objects.FirstOrDefault(o => o.name == what && o.activeInHierarchy);
        return found != null && found.activeInHierarchy ? found : null;
    }

    // A physics contact between two objects: trigger messages if either collider is a trigger,
    // else collision messages. Without a second object it is the player, moved onto the first.
    static bool Touch(string what, string with)
    {
        GameObject a = Active(what);
        GameObject b = Active(with ?? "Player");
        Collider2D colliderA = a?.GetComponent<Collider2D>(), colliderB = b?.GetComponent<Collider2D>();
        if (colliderA == null || colliderB == null)
            return false;
        if (with == null)
            b.transform.position = a.transform.position;
        if (colliderA.isTrigger || colliderB.isTrigger)
        {
            Contact(a, b, "OnTriggerEnter2D", colliderB, colliderA);
            Contact(a, b, "OnTriggerExit2D", colliderB, colliderA);
        }
        else
        {
            Contact(a, b, "OnCollisionEnter2D", new Collision2D(b), new Collision2D(a));
            Contact(a, b, "OnCollisionExit2D", new Collision2D(b), new Collision2D(a));
        }
        Frames();
        return true;
    }

    static void Contact(GameObject a, GameObject b, string message, object toA, object toB)
    {
        if (a.activeInHierarchy)
            a.SendMessage(message, toA);
        if (b.activeInHierarchy)
            b.SendMessage(message, toB);
    }

    static void Show()
    {
        foreach (GameObject obj in Engine.objects.Where(o => o.transform.parent == null && o.activeSelf))
            Print(obj, "");
        GameObject player = Engine.objects.FirstOrDefault(o => o.tag == "Player");
        if (player != null)
            Console.WriteLine("player at " + player.transform.position + ", velocity " + player.GetComponent<Rigidbody2D>().velocity);
        if (Camera.main != null)
            Console.WriteLine("camera at " + Camera.main.transform.position + ", size " + Number(Camera.main.orthographicSize) + ", background " + Camera.main.backgroundColor);
        Console.WriteLine("time scale " + Number(Time.timeScale));
    }

    // Two decimals at most; adding 0 turns -0 into 0.
    static string Number(float value)
    {
        return (value + 0f).ToString("0.##", CultureInfo.InvariantCulture);
    }

    static void Print(GameObject obj, string indent)
    {
        string line = indent + obj.name;
        Text text = obj.GetComponent<Text>();
        TextMesh mesh = obj.GetComponent<TextMesh>();
        Image image = obj.GetComponent<Image>();
        Button button = obj.GetComponent<Button>();
        if (text != null)
            line += " \"" + text.text + "\"";
        if (mesh != null)
            line += " \"" + mesh.text.Replace("\n", "") + "\"";
        if (image != null)
            line += " [fill " + Number(image.fillAmount) + (image.sprite != null ? ", " + image.sprite.name : "") + "]";
        if (button != null && !button.interactable)
            line += " (not interactable)";
        Console.WriteLine(line);
        foreach (Transform child in obj.transform.children.Where(c => c.gameObject.activeSelf))
            Print(child.gameObject, indent + "  ");
    }
}
