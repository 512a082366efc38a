/*
 * Checks the main menu and the pause flow through typed commands and direct button events. It
 * covers loading the game, quitting, audio sliders writing mixer parameters, clearing objects a
 * game kept alive, and Escape toggling pause with time stopped.
 */
using HierarchyDecorator;
using Player;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LookListsTheThreeExampleComponents()
    {
        Play.Start();
        Play.Do("look");
        Assert.Contains("Decorated (3.00, -3.00): ExampleScript, ExampleScript2, ExampleScriptWithIcon", Play.Log.ToString());
    }

    [Fact]
    public void PlayShowsTheLoadingScreenAndLoadsTheGame()
    {
        Play.Start(false);
        // Invoking onClick runs its listeners at once; the one frame after is enough for the game
        // to replace the menu.
        GameObject.Find("Play").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.NotNull(GameObject.Find("LoadingScreen(Clone)"));
        Engine.Frame();
        Assert.NotNull(PlayerInventory.Instance);
        Assert.Null(GameObject.Find("MainMenu"));
    }

    [Fact]
    public void QuitLogsAndEnds()
    {
        Play.Start(false);
        Play.Do("click Quit");
        Assert.Contains("Quit", Play.Log.ToString());
        Assert.True(Engine.quit);
    }

    [Fact]
    public void TheMenuClearsWhatAGameLeft()
    {
        Play.Start();
        var levelUp = new GameObject("LevelUpUI");
        // Marked as surviving scene loads, yet the test expects loading the menu to remove all
        // three.
        foreach (GameObject left in new[] { levelUp, GameObject.Find("PlayerCam"), GameObject.Find("Item-Manager") })
        {
            Object.DontDestroyOnLoad(left);
        }

        Engine.LoadScene("MainMenu");
        Engine.Frame();
        Assert.Null(GameObject.Find("PlayerCam"));
        Assert.Null(GameObject.Find("LevelUpUI"));
        Assert.Null(GameObject.Find("Item-Manager"));
    }

    [Fact]
    public void SlidersSetTheMixerAndQuitEnds()
    {
        Play.Start(false);
        Play.Do("slide Music -20", "slide SoundEffects 5", "slide Player -3");
        AudioMixer mixer = GameObject.Find("AudioSettings").GetComponent<changeAudioMixer>().soundMixer;
        mixer.GetFloat("Music", out float music);
        mixer.GetFloat("SoundEffects", out float effects);
        mixer.GetFloat("Player", out float player);
        Assert.Equal((-20f, 5f, -3f), (music, effects, player));
        Play.Do("click SettingsQuit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void EscPausesAndResumes()
    {
        Play.Start();
        Play.Do("press escape");
        Assert.NotNull(GameObject.Find("PauseMenu"));
        // Paused holds the time scale at 0 and selects the Resume button; a second Escape restores
        // 1.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Resume", GameObject.Find("EventSystem").GetComponent<EventSystem>().currentSelectedGameObject.name);
        Play.Do("press escape");
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.Equal(1, Time.timeScale);
    }
}
