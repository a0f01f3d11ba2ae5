/*
 * Drives the game from standard input. Main hands the scene list to the stub SceneManager, loads
 * scene 0 and passes each line to Command until input ends or Application.quitting fires. Command
 * splits a line into a verb and a name, turns it into mouse or key state, a vehicle move, extra
 * frames or a printout, and then runs one more frame. A click is a press, one frame with the
 * button down, then Release, which raycasts from the camera at the mouse position and calls any
 * OnClick it hits.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>The start: the engine's part of loading scenes and feeding input, one typed command a line.</summary>
public static class Program
{
    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        SceneManager.buildList = Scenes.buildList;
        SceneManager.LoadScene(0);
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
            Command(line);
    }

    /// <summary>Runs one command and at least one frame.</summary>
    public static void Command(string line)
    {
        // The added space makes Split always give two parts: "show" gives ["show", ""] and "wait
        // 1.5" gives ["wait", "1.5 "], which the Trim turns into "1.5".
        string[] words = (line.Trim() + " ").Split(' ', 2);
        string command = words[0], name = words[1].Trim();
        GameObject target = Find(name), vehicle = SceneManager.objects.FirstOrDefault(o => o.GetComponent<GamePlayScript>() != null);
        float seconds;
        // An unknown name leaves target null, so a click or press on it falls through to the help
        // line.
        if ((command == "click" || command == "press") && target != null)
        {
            Vector3 at = target.transform.position, camera = Camera.main.transform.position;
            // Stored relative to the camera, because ScreenPointToRay adds it to the camera's
            // position, so the ray starts at the target's x and y.
            Input.mousePosition = new Vector3(at.x - camera.x, at.y - camera.y, 0);
            Input.mouseHeld = Input.mouseDown = true;
            if (command == "click")
            {
                SceneManager.Frame();
                Release();
            }
        }
        else if (command == "release")
            Release();
        else if (command == "key" && name == "escape")
            Input.keyDown = KeyCode.Escape;
        else if (command == "drive" && target != null && vehicle != null)
            vehicle.transform.position = target.transform.position;
        else if (command == "wait" && float.TryParse(name, out seconds))
            for (int i = (int)Math.Round(seconds / 0.02); i > 1; i--)
                SceneManager.Frame();
        else if (command == "show")
        {
            Console.WriteLine("scene " + SceneManager.buildList[Application.loadedLevel].name + " (" + Application.loadedLevel + "), timeScale " + Time.timeScale);
            GameObject[] active = SceneManager.objects.Where(o => o.activeInHierarchy).ToArray();
            Console.WriteLine("active: " + string.Join(", ", active.Select(o => o.name)));
            foreach (TextMesh text in active.Select(o => o.GetComponent<TextMesh>()).Where(t => t != null))
                Console.WriteLine(text.name + ": " + text.text);
            if (vehicle != null)
                Console.WriteLine("vehicle at " + vehicle.transform.position);
            Console.WriteLine("OpenLevels " + PlayerPrefs.GetInt("OpenLevels") + ", Score " + PlayerPrefs.GetInt("Score"));
        }
        else
            Console.WriteLine("commands: click NAME, press NAME, release, key escape, drive NAME, wait SECONDS, show (NAME: an object in this scene)");
        // Every command ends with this frame, and for wait it completes the count: wait 1 gives
        // round(1 / 0.02) = 50, the loop runs frames for i = 50 down to 2, which is 49 frames, and
        // this one makes 50, one second.
        SceneManager.Frame();
    }

    /// <summary>Lets the press go: a UI button under it gets its OnClick.</summary>
    static void Release()
    {
        Input.mouseHeld = false;
        RaycastHit hit;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            hit.collider.gameObject.GetComponent<OnClick>()?.action();
    }

    /// <summary>The first object of that name in the scene, active or not.</summary>
    public static GameObject Find(string name)
    {
        return SceneManager.objects.FirstOrDefault(o => o.name == name);
    }
}
