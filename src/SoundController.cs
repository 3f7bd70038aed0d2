using UnityEngine;

/// <summary>
/// The scene's sound sources: the brake, the rain and the button sound.
/// </summary>
public class SoundController : MonoBehaviour
{
    public AudioSource Brake;
    public AudioSource Rain;
    public AudioSource RainFall;
    public AudioSource BtnAudioSource;
}
