// The console host: fills the engine stand-in's build list with the game's four scenes, built in code
// as their Unity scenes hold them, loads Menu, then takes each typed line as a tap or a click.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using static System.Console;

// Register has to run before the first LoadLevel, because LoadLevel(string) finds the scene by
// name in Application.levels, and a name it cannot find gives index -1, which fails when
// levels[-1] is read.
Scenes.Register();
Application.LoadLevel("Menu");
// Run(0.5f) steps 25 frames of 0.02 s. The first frame sends Awake and Start to the scene just
// built, so Print shows the scene as it stands after start-up.
Scenes.Run(0.5f);
Print();
string line;
// ReadLine returns null at end of input, which ends the loop.
while ((line = ReadLine()) != null)
{
    Do(line.Trim());
    // Application.Quit only sets hasQuit, so the loop checks it right after the word and runs no
    // frames after quitting.
    if (Application.hasQuit)
        break;
    Scenes.Run(0.5f);
    Print();
}

// A button calls OnClick_<word> on the scene's manager; a toggle flips and calls OnToggle_<word>; a
// shape's name presses the mouse over that shape.
static void Do(string word)
{
    var settings = Object.FindObjectOfType<SettingsManager>();
    // The ?. passes over a toggle field that is null, so only a toggle whose object is named
    // exactly the word, such as "Bloom", matches.
    Toggle toggle = new[] { settings.bloomToggle, settings.cGToggle, settings.cAToggle }.FirstOrDefault(t => t?.gameObject.name == word);
    // The cast gives both sides of ?? one type, so the game scene's GameManager is used when no
    // MenuManager is active.
    MonoBehaviour manager = (MonoBehaviour)Object.FindObjectOfType<MenuManager>() ?? Object.FindObjectOfType<GameManager>();
    // GetMethod(string) finds only public methods, and the name match is case-sensitive, so "Play"
    // finds OnClick_Play and "play" finds nothing.
    MethodInfo button = manager.GetType().GetMethod("OnClick_" + word);
    // Only the game scenes tag shapes "seqselect", so in the menu no shape matches.
    GameObject shape = Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.tag == "seqselect" && g.name == word);
    // A toggle is tried first, then a button, then a shape, so a word that names more than one is
    // taken in that order.
    if (toggle != null)
    {
        // The toggle is flipped before its handler runs, so the handler receives the toggle with
        // its new value.
        toggle.isOn = !toggle.isOn;
        // The method name comes from the toggle's object name, for example "ColourGrading" gives
        // OnToggle_ColourGrading.
        typeof(SettingsManager).GetMethod("OnToggle_" + word).Invoke(settings, new object[] { toggle });
    }
    else if (button != null)
        button.Invoke(manager, null);
    else if (shape != null)
        Input.PressMouse(shape.transform.position);
    else
        WriteLine("No such word here: " + word);
}

static void Print()
{
    var menu = Object.FindObjectOfType<MenuManager>();
    var game = Object.FindObjectOfType<GameManager>();
    var settings = Object.FindObjectOfType<SettingsManager>();
    GameObject camera = settings.sceneCamera;
    string Names(IEnumerable<Object> items) => string.Join(", ", items.Select(item => item.name));
    // Only one of the two managers is active in a scene, so with no MenuManager, the game's error
    // and results screens are listed in place of the menu panels.
    GameObject[] panels = menu != null ? new[] { menu.mainMenu, menu.playMenu, menu.settingsMenu } : new[] { game.errorScreen, game.resultsScreen };
    WriteLine($"[{Application.levels[Application.loadedLevel].name}] shown: {Names(panels.Where(panel => panel.activeSelf))}");
    if (menu != null)
        WriteLine($"  lights: {Names(menu.socialLights.Select(light => light.material))}\n  toggles: Bloom {settings.bloomToggle.isOn}, ColourGrading {settings.cGToggle.isOn}, ChromaticAbberation {settings.cAToggle.isOn}");
    else
        WriteLine($"  row: {Names(game.nodesAdded)}\n  lights: {Names(game.nodeLights.Select(light => light.GetComponent<MeshRenderer>().material))}\n  score text: {game.scoreText.text} | time: {game.timeSlider.slider.value:0.0}");
    // Settings() adds all three effects to every scene's camera, so none of these lookups is null.
    Behaviour[] effects = { camera.GetComponent<Bloom>(), camera.GetComponent<CC_LookupFilter>(), camera.GetComponent<CC_RGBSplit>() };
    // Each enabled effect is printed by its class name, for example "Bloom, CC_LookupFilter,
    // CC_RGBSplit".
    WriteLine("  effects on: " + string.Join(", ", effects.Where(effect => effect.enabled).Select(effect => effect.GetType().Name)));
}

/// <summary>The game's scenes, built as Unity's inspector wires them.</summary>
public static class Scenes
{
    /// <summary>
    /// The three materials are shared by every scene, and their names are what Print and the tests
    /// read back as light states.
    /// </summary>
    static readonly Material correct = new Material(null) { name = "correct" };
    static readonly Material incorrect = new Material(null) { name = "incorrect" };
    static readonly Material none = new Material(null) { name = "null" };

    public static void Register()
    {
        // Clearing first lets Register run again, once per test, without adding duplicates. The
        // order of adding fixes the indices: Menu is 0 and Game_Zen is 3.
        Application.levels.Clear();
        Application.levels.Add(("Menu", Menu));
        // Each lambda captures its own mode string and hands it to Game when the level is loaded.
        Application.levels.Add(("Game_Normal", () => Game("normal")));
        Application.levels.Add(("Game_Hardcore", () => Game("hardcore")));
        Application.levels.Add(("Game_Zen", () => Game("zen")));
    }

    /// <summary>Steps frames of a fiftieth of a second for the given game time.</summary>
    public static void Run(float seconds)
    {
        // This runs seconds × 50 frames, rounded up: 0.5 gives 25 frames, 0.1 gives 5 and 2 gives
        // 100.
        for (int frame = 0; frame < seconds * 50; frame++)
            PlayerLoop.Step(0.02f);
    }

    static void Menu()
    {
        SettingsManager settings = Settings();
        settings.isMain = true;
        // The toggles' object names are the words that Do matches and that choose the OnToggle_
        // method.
        settings.bloomToggle = new GameObject("Bloom").AddComponent<Toggle>();
        settings.cGToggle = new GameObject("ColourGrading").AddComponent<Toggle>();
        settings.cAToggle = new GameObject("ChromaticAbberation").AddComponent<Toggle>();
        MenuManager menu = new GameObject("Menu Manager").AddComponent<MenuManager>();
        menu.mainMenu = new GameObject("main menu");
        menu.playMenu = new GameObject("play panel");
        // The settings panel starts hidden, while the main menu and play panel are built active.
        menu.settingsMenu = Hidden("settings panel");
        // Two social lights are built, each starting on the "null" material.
        for (int i = 0; i < 2; i++)
        {
            menu.socialLights.Add(new GameObject("social light").AddComponent<MeshRenderer>());
            menu.socialLights[i].material = none;
        }
        (menu.correctMat, menu.incorrectMat, menu.nullMat) = (correct, incorrect, none);
    }

    static void Game(string mode)
    {
        Settings();
        GameManager game = new GameObject("Game Manager").AddComponent<GameManager>();
        game.gameMode = mode;
        string[] shapes = { "Cube", "Sphere", "Pyramid", "Star" };
        for (int i = 0; i < 4; i++)
        {
            // At places columns 2 units apart, with node points at y 2, shapes at y -2 and lights
            // at y 3. For i = 3 the shape stands at (6, -2, 0).
            game.nodePoints.Add(At(new GameObject("node point"), i, 2));
            // The seqselect tag is what Do uses to find a shape to click.
            GameObject shape = At(new GameObject(shapes[i]) { tag = "seqselect" }, i, -2);
            // A collider has a default radius of 0.5 and the columns are 2 apart, so a ray through
            // one shape's centre meets no other shape.
            shape.AddComponent<Collider>();
            game.nodes.Add(shape);
            game.nodeLights.Add(At(new GameObject("node light"), i, 3));
            game.nodeLights[i].AddComponent<MeshRenderer>().material = none;
            // nodesSelected gets one null entry for each of the four shapes.
            game.nodesSelected.Add(null);
        }
        (game.correctMat, game.incorrectMat, game.nullMat) = (correct, incorrect, none);
        game.errorScreen = Hidden("error screen");
        game.resultsScreen = Hidden("results screen");
        game.scoreText = new GameObject("score text").AddComponent<Text>();
        new GameObject("time slider").AddComponent<TimeSlider>().slider = new GameObject("slider").AddComponent<Slider>();
    }

    /// <summary>The camera that every scene has, and the SettingsManager that sets its effects.</summary>
    static SettingsManager Settings()
    {
        var camera = new GameObject("Main Camera");
        // With the camera at z -10, rays from ScreenPointToRay start in front of objects at z 0,
        // so the "along" distance in Physics.Raycast is positive and can register a hit.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        // Render runs the enabled effects in the order they were added: Bloom, then the lookup
        // filter, then RGB split.
        camera.AddComponent<Bloom>();
        // With a lookup texture set, the lookup filter draws through its material; the effect
        // tests expect a filter with no texture to copy the frame unchanged.
        camera.AddComponent<CC_LookupFilter>().lookupTexture = new Texture { name = "blank lookup" };
        camera.AddComponent<CC_RGBSplit>();
        SettingsManager settings = new GameObject("Settings Manager").AddComponent<SettingsManager>();
        settings.sceneCamera = camera;
        return settings;
    }

    static GameObject At(GameObject obj, int column, int row)
    {
        obj.transform.position = new Vector3(column * 2, row, 0);
        return obj;
    }

    static GameObject Hidden(string name)
    {
        var panel = new GameObject(name);
        panel.SetActive(false);
        return panel;
    }
}
