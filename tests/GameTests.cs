/*
 * These tests drive the host's scenes through Application.LoadLevel and Scenes.Run, then check
 * lights, panels, effects, scores and achievements. The constructor resets every piece of state
 * that outlives a scene: the PlayerPrefs file, the active Social platform, the Play Games instance
 * with its scores and achievements, and the build list. Helpers click shapes by pressing the mouse
 * at their world positions, read light material names and camera effect flags, and capture console
 * output, which Debug.Log writes to.
 */
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

// The game: the host's scenes, loaded through Application.LoadLevel and stepped frame by frame.
public class GameTests
{
    public GameTests()
    {
        // PlayerPrefs are kept in a file, so deleting it makes settings start from their defaults.
        // File.Delete does not throw when the file is missing.
        File.Delete("PlayerPrefs.txt");
        Social.Active = new();
        // Activate hands out Instance, so replacing it here gives each test a platform that is
        // online and signed out, with no scores or achievements.
        PlayGamesPlatform.Instance = new();
        Scenes.Register();
    }

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    static string Scene() => Application.levels[Application.loadedLevel].name;

    static MenuManager Menu()
    {
        Play("Menu");
        return Find<MenuManager>();
    }

    /// <summary>
    /// The half-second run sends Awake and Start and lets short waits finish. In the menu no
    /// GameManager exists, so this returns null.
    /// </summary>
    static GameManager Play(string scene)
    {
        Application.LoadLevel(scene);
        Scenes.Run(0.5f);
        return Find<GameManager>();
    }

    // Clicks the shape that the next slot asks for, or one that it doesn't.
    static void Pick(GameManager game, bool right)
    {
        string asked = game.nodesAdded[game.sequencePoint].name;
        // With right true, this picks the shape the slot asks for. With right false, it picks the
        // first other shape: if Sphere is asked, Cube is picked.
        Input.PressMouse(game.nodes.First(shape => (shape.name == asked) == right).transform.position);
        Scenes.Run(0.5f);
    }

    static string Lights(GameManager game) => string.Join(" ", game.nodeLights.Select(light => light.GetComponent<MeshRenderer>().material.name));

    static string Lights(MenuManager menu) => string.Join(" ", menu.socialLights.Select(light => light.material.name));

    static (bool, bool, bool) Effects()
    {
        GameObject camera = Find<SettingsManager>().sceneCamera;
        return (camera.GetComponent<Bloom>().enabled, camera.GetComponent<CC_LookupFilter>().enabled, camera.GetComponent<CC_RGBSplit>().enabled);
    }

    /// <summary>
    /// Output stays redirected after the test ends, and later writes are not checked.
    /// </summary>
    static StringWriter Log()
    {
        var log = new StringWriter();
        System.Console.SetOut(log);
        return log;
    }

    [Fact]
    public void Menu_start_signs_in_and_a_return_keeps_the_sign_in()
    {
        Assert.Equal("correct correct", Lights(Menu()));
        Play("Game_Normal");
        // Offline would make a new Authenticate fail, so lights that stay correct show the return
        // relies on the existing sign-in.
        PlayGamesPlatform.Instance.offline = true;

        Assert.Equal("correct correct", Lights(Menu()));
    }

    [Fact]
    public void A_failed_sign_in_lights_incorrect_and_exit_still_quits()
    {
        PlayGamesPlatform.Instance.offline = true;
        // hasQuit is static and may still be set by an earlier test.
        Application.hasQuit = false;
        MenuManager menu = Menu();
        Assert.Equal("incorrect incorrect", Lights(menu));

        menu.OnClick_Exit();

        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void Exit_signs_out_then_quits()
    {
        Application.hasQuit = false;
        Menu().OnClick_Exit();

        Assert.False(Social.localUser.authenticated);
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void Menu_buttons_show_their_panels()
    {
        MenuManager menu = Menu();
        GameObject[] panels = { menu.mainMenu, menu.playMenu, menu.settingsMenu };
        string Shown() => string.Join(" ", panels.Where(panel => panel.activeSelf).Select(panel => panel.name));
        menu.OnClick_Play();
        Assert.Equal("play panel", Shown());
        menu.OnClick_Settings();
        Assert.Equal("settings panel", Shown());
        menu.OnClick_Back();
        Assert.Equal("main menu", Shown());
    }

    [Fact]
    public void Each_mode_loads_its_scene()
    {
        Menu().OnClick_Normal();
        Assert.Equal("Game_Normal", Scene());
        Menu().OnClick_Hardcore();
        Assert.Equal("Game_Hardcore", Scene());
        Menu().OnClick_Zen();
        Assert.Equal("Game_Zen", Scene());
    }

    [Fact]
    public void Achievements_and_leaderboards_open_the_play_games_screens()
    {
        MenuManager menu = Menu();
        StringWriter log = Log();

        menu.OnClick_Achievements();
        menu.OnClick_Leaderboards();

        Assert.Contains("Achievements unlocked:", log.ToString());
        Assert.Contains("Best scores:", log.ToString());
    }

    [Fact]
    public void Settings_start_on_and_every_camera_follows_the_store()
    {
        Menu();
        SettingsManager settings = Find<SettingsManager>();
        // The first menu start is expected to store 1 under each of the three keys.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { "BLOOM", "COLOURGRADING", "CHROMATICABBERATION" }.Select(PlayerPrefs.GetInt));
        Assert.True(settings.bloomToggle.isOn && settings.cGToggle.isOn && settings.cAToggle.isOn);
        PlayerPrefs.SetInt("COLOURGRADING", 0);

        Play("Game_Zen");
        // The game scene's camera follows the stored 0, so only colour grading is off.
        Assert.Equal((true, false, true), Effects());
        Menu();
        Assert.False(Find<SettingsManager>().cGToggle.isOn);
    }

    [Fact]
    public void A_toggle_stores_its_setting_for_the_next_scene()
    {
        Menu();
        SettingsManager settings = Find<SettingsManager>();
        settings.cAToggle.isOn = false;
        // The toggle is flipped and then its handler called, as Do does.
        settings.OnToggle_ChromaticAbberation(settings.cAToggle);

        Play("Game_Hardcore");

        Assert.Equal((true, true, false), Effects());
    }

    [Fact]
    public void A_round_stands_a_random_row_at_the_node_points_and_fills_the_time()
    {
        GameManager game = Play("Game_Normal");

        Assert.Equal(game.nodePoints.Select(point => point.transform.position), game.nodesAdded.Select(node => node.transform.position));
        Assert.All(game.nodesAdded, node => Assert.Contains(node.name, game.nodes.Select(shape => shape.name)));
        Assert.Equal("null null null null", Lights(game));
        // The slider is expected to be part-way down the bar here. Two more seconds empty it, and
        // Slider clamps its value at zero, so it reads exactly 0.
        Assert.InRange(game.timeSlider.slider.value, 1.5f, 1.7f);
        Scenes.Run(2f);
        Assert.Equal(0f, game.timeSlider.slider.value);
    }

    [Fact]
    public void A_pick_fills_the_next_slot_and_lights_it()
    {
        GameManager game = Play("Game_Normal");
        Pick(game, true);
        Pick(game, false);

        // Neither of these presses is expected to change the counts: the first is far from every
        // collider, and the second is on a row node rather than a shape.
        Input.PressMouse(new Vector3(50, 50, 0));
        Scenes.Run(0.1f);
        Input.PressMouse(game.nodesAdded[0].transform.position);
        Scenes.Run(0.1f);

        Assert.Equal("correct incorrect null null", Lights(game));
        Assert.Equal((2, 1), (game.sequencePoint, game.nodeFails));
    }

    [Fact]
    public void Two_misses_pass_a_round_for_a_new_row_and_the_third_ends_the_game()
    {
        GameManager game = Play("Game_Normal");
        // The row is copied before play, because the round is expected to stand a new row.
        GameObject[] row = game.nodesAdded.ToArray();
        // Two misses and two hits fill the four slots and pass the round, so the score becomes 1
        // and the old row is deactivated.
        foreach (bool right in new[] { false, false, true, true })
            Pick(game, right);
        Assert.Equal((1, 0), (game.sequenceScore, game.sequencePoint));
        Assert.All(row, node => Assert.False(node.activeSelf));
        Assert.Equal(4, game.nodesAdded.Count(node => node.activeSelf));
        Assert.Equal("null null null null", Lights(game));
        Assert.False(game.resultsScreen.activeSelf);

        // The next miss is the third, which ends the game with the score still at 1.
        foreach (bool right in new[] { false, true, true, true })
            Pick(game, right);

        Assert.Equal((1, true, "1"), (game.sequenceScore, game.resultsScreen.activeSelf, game.scoreText.text));
    }

    [Fact]
    public void Game_over_reports_the_score_and_shows_the_results()
    {
        // The menu is loaded first so that Play Games is signed in before the score is reported.
        Menu();
        StringWriter log = Log();
        GameManager game = Play("Game_Hardcore");

        for (int slot = 0; slot < 4; slot++)
            Pick(game, false);

        Assert.Equal(0, PlayGamesPlatform.Instance.scores["LEADERBOARD_HARDCORE_ID"]);
        Assert.Equal((false, true, "0"), (game.errorScreen.activeSelf, game.resultsScreen.activeSelf, game.scoreText.text));
        // Ads are initialised at random, so the test checks only that an ad runs exactly when they
        // were initialised.
        Assert.Equal(log.ToString().Contains("Ads initialised"), log.ToString().Contains("An ad ran"));
    }

    [Fact]
    public void Achievements_unlock_at_each_threshold_reached()
    {
        Menu();
        GameManager game = Play("Game_Zen");
        // A score of 75 reaches the thresholds of 10, 25, 50 and 75.
        game.sequenceScore = 75;

        game.GameOver();

        Assert.True(PlayGamesPlatform.Instance.achievements.SetEquals(new[] { "ACHIEVEMENT_10_ID", "ACHIEVEMENT_25_ID", "ACHIEVEMENT_50_ID", "ACHIEVEMENT_75_ID" }));
    }

    [Fact]
    public void A_failed_report_goes_to_the_menu_and_a_mode_without_a_leaderboard_only_shows_results()
    {
        Menu();
        GameManager game = Play("Game_Normal");
        // A mode with no leaderboard reports nothing and only shows the results.
        game.gameMode = "arcade";
        game.GameOver();
        Assert.Empty(PlayGamesPlatform.Instance.scores);
        Assert.True(game.resultsScreen.activeSelf);

        // Offline makes the report fail, which is expected to send the game back to the menu.
        PlayGamesPlatform.Instance.offline = true;
        Play("Game_Normal").GameOver();

        Assert.Equal("Menu", Scene());
    }

    [Fact]
    public void Results_buttons_play_the_mode_again_or_leave()
    {
        GameManager game = Play("Game_Zen");
        game.OnClick_Start();
        Assert.Equal("Game_Zen", Scene());
        Assert.NotSame(game, Find<GameManager>());

        Find<GameManager>().OnClick_Exit();

        Assert.Equal("Menu", Scene());
    }

    [Fact]
    public void About_nine_games_in_ten_initialise_ads()
    {
        StringWriter log = Log();

        for (int game = 0; game < 200; game++)
        {
            Application.LoadLevel("Game_Normal");
            // One frame per load is enough for each new scene to start.
            PlayerLoop.Step(0.02f);
        }

        // Splitting yields one more piece than there are matches. Bounds of 160 to 199 out of 200
        // allow for chance but rule out every game, or almost none, initialising ads.
        Assert.InRange(log.ToString().Split("Ads initialised").Length - 1, 160, 199);
    }
}
