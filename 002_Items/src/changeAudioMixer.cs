/*
 * Slider callbacks that write each slider's value into an exposed AudioMixer parameter, plus a
 * quit-button handler.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class changeAudioMixer : MonoBehaviour
{
    public AudioMixer soundMixer;
    public Slider M;
    public Slider P;
    public Slider E;

    public void SetMusic()
    {
        soundMixer.SetFloat("Music", M.value);
    }
    public void SetEffect()
    {
        soundMixer.SetFloat("SoundEffects", P.value);
    }
    public void SetPlayer()
    {
        // Slider E drives Player, while P drives SoundEffects.
        soundMixer.SetFloat("Player", E.value);
    }
    public void OnQuitPressed()
    {
        Application.Quit();
    }
}
