/*
 * Builds the scenes that the stub SceneManager loads: 23 entries of a name and a creator. The main
 * menu is at index 0 and level selection at 1. Level1 to Level20 sit at 2 to 21, all made by one
 * creator, and TaskCompleted is at 22. Each creator is wrapped so that a Camera object at z -10 is
 * made first and is the first camera in the object list. Small helpers make positioned objects,
 * add box colliders or deactivate them, and the creators put the results into the public fields of
 * the game's scripts.
 */
using System;
using UnityEngine;

/// <summary>
/// The build list: each scene's objects, wired as the inspector would. A camera stands at z = -10,
/// the buttons at z = -5, in front of the world, each name at one place. No art.
/// </summary>
public static class Scenes
{
    public static readonly (string name, Action create)[] buildList = BuildList();

    static (string name, Action create)[] BuildList()
    {
        (string name, Action create)[] list = new (string name, Action create)[23];
        list[0] = ("MainMenu", CreateMainMenu);
        list[1] = ("LevelSelection", CreateLevelSelection);
        // Level N goes to index N + 1, so Level1 is at 2 and Level20 is at 21.
        for (int i = 1; i <= 20; i++)
            list[i + 1] = ("Level" + i, CreateLevel);
        list[22] = ("TaskCompleted", () => Make("complete").AddComponent<complete>());
        for (int i = 0; i < list.Length; i++)
        {
            // Copied into a local, because a lambda reading list[i].create would run after the
            // loop, with i at 23.
            Action create = list[i].create;
            list[i].create = () => { Make("Camera", 0, 0, -10).AddComponent<Camera>(); create(); };
        }
        return list;
    }

    static GameObject Make(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
    {
        GameObject obj = new GameObject(name);
        obj.transform.position = new Vector3(x, y, z);
        obj.transform.parent = parent?.transform;
        return obj;
    }

    static GameObject Boxed(GameObject obj) { obj.AddComponent<BoxCollider>(); return obj; }

    /// <summary>
    /// z -5 puts buttons between the camera and the world at z 0 and beyond, so a ray at the same x
    /// and y meets the button first.
    /// </summary>
    static GameObject Button(string name, float x, float y, GameObject parent = null) { return Boxed(Make(name, x, y, -5, parent)); }

    static GameObject Hidden(GameObject obj) { obj.SetActive(false); return obj; }

    static void CreateMainMenu()
    {
        MainMenu menu = Make("MainMenu").AddComponent<MainMenu>();
        menu.btnPlay = Button("Play", 0, 0);
        menu.btnFeedback = Button("Feedback", -2, -2);
        menu.btnMore = Button("More", 2, -2);
        menu.PrivacyPolicy = Button("PrivacyPolicy", 0, -4);
        // The dialog has no collider of its own; hiding it also hides Yes and No, since
        // activeInHierarchy checks the parent.
        menu.dialogexit = Make("ExitDialog");
        Button("Yes", -1, 2, menu.dialogexit).AddComponent<OnClick>().action = menu.Yes;
        Button("No", 1, 2, menu.dialogexit).AddComponent<OnClick>().action = menu.No;
        Hidden(menu.dialogexit);
    }

    static void CreateLevelSelection()
    {
        LevelSelectionScript selection = Make("LevelSelection").AddComponent<LevelSelectionScript>();
        selection.backButton = Button("Back", -4, 3);
        selection.loading = Hidden(Make("Loading"));
        selection.Levels = new GameObject[20];
        // Five to a row: x = i % 5 * 2 - 4 and y = -(i / 5) * 2, so Level7 (i = 6) sits at (-2,
        // -2).
        for (int i = 0; i < 20; i++)
        {
            // Locked: no collider, and the sprite shows the lock.
            selection.Levels[i] = Button("Level" + (i + 1), i % 5 * 2 - 4, -(i / 5) * 2);
            selection.Levels[i].GetComponent<BoxCollider>().enabled = false;
            selection.Levels[i].AddComponent<SpriteRenderer>();
        }
    }

    static void CreateLevel()
    {
        // Before the vehicle, so that its Update sees the pause press before the controls hide.
        TimeController time = Make("TimeController").AddComponent<TimeController>();
        // The vehicle needs a box so that the stub's Frame reports its overlaps: the rings at z 10
        // to 50 are triggers and give OnTriggerEnter, and the obstacle at z 70 gives
        // OnCollisionEnter.
        GameObject vehicle = Boxed(Make("Vehicle"));
        GamePlayScript play = vehicle.AddComponent<GamePlayScript>();
        play.ScoreRings = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            play.ScoreRings[i] = Boxed(Make("pPipe2", 0, 0, 10 * (i + 1)));
            play.ScoreRings[i].GetComponent<BoxCollider>().isTrigger = true;
        }
        Boxed(Make("Obstacle", 0, 0, 70)).tag = "unreal";
        play._unrealFire = Hidden(Make("Fire", 0, 0, 0, vehicle));
        play.levelSprite = Make("LevelSprite");
        play.showScore = Make("Score").AddComponent<TextMesh>();
        play.showGoals = Make("Goals").AddComponent<TextMesh>();
        time.timeTM = Make("Time").AddComponent<TextMesh>();
        time.brake = play.brake = Make("Brake");
        time.gare = play.gare = Make("Gare");
        time.gas = play.gas = Make("Gas");
        time.resetButton = play.resetButton = Button("ResetButton", 4, -3);
        time.pauseButton = time.buttonPaused = play.pauseButton = Button("PauseButton", 4, 3);
        play.PauseDialog = Dialog("PauseDialog", "Resume", "Main", "Restart");
        play.GameOverDialog = Dialog("GameOverDialog", "Restart", "Main");
        time.TimesUpDialog = play.TimesUpDialog = Dialog("TimesUpDialog", "Restart", "Main");
        play.TaskCompleteDialog = Dialog("TaskCompleteDialog", "Next", "Restart", "Main");
        time.cam = play.Camera = Camera.main;
    }

    static GameObject Dialog(string name, params string[] buttons)
    {
        GameObject dialog = Make(name);
        foreach (string button in buttons)
            Button(button, Array.IndexOf(new[] { "Resume", "Main", "Restart", "Next" }, button) * 2 - 3, 2, dialog);
        return Hidden(dialog);
    }
}

/// <summary>A UI button's OnClick, as a scene sets it: the start calls it when a click is let go over it.</summary>
public class OnClick : Component
{
    public Action action;
}
