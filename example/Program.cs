using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the engine's part of loading scenes and feeding input. It loads scene 0, then
/// runs one typed command a line until the input ends or the game quits.
/// </summary>
public static class Program
{
    const string Usage = "commands: click NAME, press NAME, release, key escape, drive NAME, wait SECONDS, show";

    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        SceneManager.buildList = Scenes.buildList;
        SceneManager.LoadScene(0);
        Console.WriteLine(Usage);
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
            Command(line);
    }

    /// <summary>Runs one command and at least one frame.</summary>
    public static void Command(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        float seconds;
        if (words[0] == "click" && Press(arg))
            Release();
        else if (words[0] == "press")
            Press(arg);
        else if (words[0] == "release")
            Release();
        else if (words[0] == "key" && arg == "escape")
        {
            Input.keyDown = KeyCode.Escape;
            SceneManager.Frame();
        }
        else if (words[0] == "drive" && Find(arg) != null && Vehicle() != null)
        {
            Vehicle().transform.position = Find(arg).transform.position;
            SceneManager.Frame();
        }
        else if (words[0] == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            for (int i = Math.Max(1, (int)Math.Round(seconds / 0.02)); i > 0; i--)
                SceneManager.Frame();
        }
        else if (words[0] == "show")
        {
            SceneManager.Frame();
            Show();
        }
        else
        {
            Console.WriteLine(Usage);
            SceneManager.Frame();
        }
    }

    /// <summary>The first object of that name in the scene, active or not.</summary>
    public static GameObject Find(string name)
    {
        return SceneManager.objects.FirstOrDefault(o => o.name == name);
    }

    /// <summary>The object that carries GamePlayScript, in a level.</summary>
    public static GameObject Vehicle()
    {
        return SceneManager.objects.FirstOrDefault(o => o.GetComponent<GamePlayScript>() != null);
    }

    /// <summary>Moves the mouse over that object's place and presses it for one frame.</summary>
    static bool Press(string name)
    {
        GameObject target = Find(name);
        if (target == null)
        {
            Console.WriteLine("no " + name + " in this scene");
            SceneManager.Frame();
            return false;
        }
        Vector3 offset = target.transform.position - Camera.main.transform.position;
        Input.mousePosition = new Vector3(offset.x, offset.y, 0);
        Input.mouseHeld = Input.mouseDown = true;
        SceneManager.Frame();
        return true;
    }

    /// <summary>Lets the press go; a UI button under it gets its OnClick.</summary>
    static void Release()
    {
        Input.mouseHeld = false;
        RaycastHit hit;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            hit.collider.gameObject.GetComponent<OnClick>()?.action();
        SceneManager.Frame();
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.buildList[Application.loadedLevel].name + " (" + Application.loadedLevel + "), timeScale " + Time.timeScale);
        Console.WriteLine("active: " + string.Join(", ", SceneManager.objects.Where(o => o.activeInHierarchy).Select(o => o.name)));
        foreach (TextMesh text in SceneManager.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<TextMesh>()).Where(t => t != null))
            Console.WriteLine(text.name + ": " + text.text);
        if (Vehicle() != null)
            Console.WriteLine("vehicle at " + Vehicle().transform.position);
        Console.WriteLine("OpenLevels " + PlayerPrefs.GetInt("OpenLevels") + ", Score " + PlayerPrefs.GetInt("Score"));
    }
}
