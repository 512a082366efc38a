// The start: builds the game's scenes, loads "MainMenu" and plays from typed commands, one a line,
// at 60 frames a second. After each command it prints what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using Player;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Printed when a line fails to parse or starts with a word Execute's switch does not know; it
    /// lists every form that switch accepts.
    /// </summary>
    private const string Usage = "Commands: press KEY | hold KEY[+KEY] FRAMES | scroll N | click BUTTON | slide SLIDER VALUE | wait FRAMES | look";

    /// <summary>
    /// Each line is executed and the state is then printed, so each input line gets one block of
    /// output. Reading stops when input ends or Engine.quit is set.
    /// </summary>
    public static void Main()
    {
        Start();
        Show();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Execute(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine(Usage);
            }

            // After a quit nothing is printed, since the loop is about to end.
            if (!Engine.quit)
            {
                Show();
            }
        }
    }

    /// <summary>
    /// The order matters: Reset comes before Register so the scenes are registered with a fresh
    /// engine. One frame runs after loading, so the first Show prints the state after that frame
    /// rather than before it.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene("MainMenu");
        Engine.Frame();
    }

    public static void Execute(string line)
    {
        // RemoveEmptyEntries keeps doubled spaces from making empty words. A blank line gives no
        // words, so FirstOrDefault returns null and the null case does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "press":
                Hold(words[1], 1);
                break;
            case "hold":
                Hold(words[1], int.Parse(words[2]));
                break;
            case "scroll":
                int notches = int.Parse(words[1]);
                // Each notch is one frame with scroll at +1 or -1, then reset to 0 so later frames
                // do not read it again. For example, "scroll -2" runs two frames at -1, and
                // "scroll 0" runs none.
                for (int i = 0; i < Math.Abs(notches); i++)
                {
                    InputSystem.SetControl("<Mouse>/scroll/y", Math.Sign(notches));
                    Engine.Frame();
                    InputSystem.SetControl("<Mouse>/scroll/y", 0);
                }

                break;
            case "click":
                // The listeners are invoked directly. An unknown name prints Find's message and
                // skips the click, but a frame still runs.
                Find<Button>(words[1])?.onClick.Invoke();
                Engine.Frame();
                break;
            case "slide":
                Slider slider = Find<Slider>(words[1]);
                if (slider != null)
                {
                    // InvariantCulture makes "0.5" parse the same under any locale.
                    slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                }

                Engine.Frame();
                break;
            case "wait":
                Engine.Frame(int.Parse(words[1]));
                break;
            case "look":
                // Look visits children itself, so starting from root objects prints each active
                // object once, indented by its depth.
                Engine.Objects.Where(g => g.transform.parent == null).ToList().ForEach(g => Look(g.transform, ""));
                break;
            default:
                Console.WriteLine(Usage);
                break;
        }
    }

    // Holds the keys down for the frames, then lets them go for one more.
    private static void Hold(string keys, int frames)
    {
        // For example, "hold shift+d 30" holds <Keyboard>/shift and <Keyboard>/d for 30 frames,
        // then runs one frame released. "press" is Hold with 1 frame, so a press spans two frames.
        string[] paths = keys.Split('+').Select(key => "<Keyboard>/" + key).ToArray();
        Array.ForEach(paths, path => InputSystem.SetControl(path, 1));
        Engine.Frame(frames);
        Array.ForEach(paths, path => InputSystem.SetControl(path, 0));
        Engine.Frame();
    }

    private static T Find<T>(string name) where T : Component
    {
        // GameObject.Find returns only active objects, so an inactive button or slider counts as
        // not found.
        GameObject found = GameObject.Find(name);
        if (found == null || found.GetComponent<T>() == null)
        {
            Console.WriteLine("No " + typeof(T).Name + " named " + name);
            return null;
        }

        return found.GetComponent<T>();
    }

    private static void Look(Transform transform, string indent)
    {
        // An inactive object is skipped along with its whole subtree.
        if (!transform.gameObject.activeInHierarchy)
        {
            return;
        }

        // GetComponentsInChildren also returns the children's components, so the filter keeps only
        // this object's own. It also drops Transform, which every object has.
        var parts = transform.GetComponentsInChildren<Component>().Where(c => c.gameObject == transform.gameObject && !(c is Transform));
        Console.WriteLine(indent + transform.name + " " + (Vector2)transform.position + ": " + string.Join(", ", parts.Select(c => c.GetType().Name)));
        foreach (Transform child in transform)
        {
            Look(child, indent + "  ");
        }
    }

    private static void Show()
    {
        // Instance is null until a PlayerInventory has woken, as in the main menu, so the player
        // and slot lines appear only once one exists.
        PlayerInventory inventory = PlayerInventory.Instance;
        if (inventory != null)
        {
            GameObject player = inventory.gameObject;
            Console.WriteLine("Player " + (Vector2)player.transform.position + " facing " + player.GetComponent<PlayerMovement>().GetPlayerDirection()
                + HealthText(player) + " xp " + PlayerStats.Instance.xp + (player.activeSelf ? "" : " (dead)"));
            GameObject bar = GameObject.FindWithTag("PlayerUI").GetChildByName("Items");
            Console.WriteLine("Slots " + string.Join(" ", Enumerable.Range(0, bar.transform.childCount).Select(i =>
            {
                GameObject slot = bar.transform.GetChild(i).gameObject;
                // GetComponentsInChildren lists the slot's own Image first, its frame, so index 1
                // is the Icon child's Image.
                Image icon = slot.GetComponentsInChildren<Image>()[1];
                string count = slot.GetChildComponentByName<TextMeshProUGUI>("Count").text;
                bool selected = slot.GetComponentInChildren<Outline>().effectColor.Equals(Color.white);
                // A selected slot with a torch prints as "[8:Torch x3]". An unselected empty slot
                // prints as " 9:- ".
                return (selected ? "[" : " ") + (i + 1) + ":" + (icon.enabled ? icon.sprite.name : "-") + (count != "" ? " x" + count : "") + (selected ? "]" : " ");
            })));
            GameObject focus = GameObject.Find("EventSystem").GetComponent<EventSystem>().currentSelectedGameObject;
            // GameObject.Find skips inactive objects, so the pause menu reads as open only while
            // it is active.
            Console.WriteLine("Pause menu " + (GameObject.Find("PauseMenu") != null ? "open, focus " + focus.name : "closed") + ", time scale " + Time.timeScale);
        }

        // Objects tagged Player or PlayerUI are left out, since the lines above already cover
        // them.
        foreach (GameObject g in Engine.Objects.Where(g => g.transform.parent == null && g.activeInHierarchy && !g.CompareTag("Player") && !g.CompareTag("PlayerUI")))
        {
            var text = g.GetComponentInChildren<TextMeshProUGUI>();
            var slider = g.GetComponent<Slider>();
            var mixer = g.GetComponent<changeAudioMixer>();
            Console.WriteLine("  " + g.name + " " + (Vector2)g.transform.position + HealthText(g) + (text != null ? " \"" + text.text + "\"" : "")
                + (slider != null ? " value " + slider.value.ToString(CultureInfo.InvariantCulture) : "")
                + (mixer != null ? " mixer " + string.Join(" ", new[] { "Music", "SoundEffects", "Player" }.Select(p => p + "=" + Mixer(mixer, p))) : ""));
        }
    }

    private static string HealthText(GameObject g)
    {
        var health = g.GetComponent<Health.Health>();
        // InvariantCulture keeps the decimal point the same under any locale.
        return health != null ? " health " + health.currentHealth.ToString(CultureInfo.InvariantCulture) + "/" + health.maxHealth.ToString(CultureInfo.InvariantCulture) : "";
    }

    private static string Mixer(changeAudioMixer mixer, string parameter)
    {
        mixer.soundMixer.GetFloat(parameter, out float value);
        return value.ToString(CultureInfo.InvariantCulture);
    }
}
