/*
 * Plays every clip of the game on one AudioSource: the screams the controllers pick, and the
 * landing and jump sounds.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance { get; set; }

    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip touchClip;
    [SerializeField] private AudioClip jumpClip;

    void Awake()
    {
        instance = this;
    }

    public void sound(AudioClip _clip)
    {
        audioSource.PlayOneShot(_clip);
    }

    // Landing
    public void soundTouch()
    {
        sound(touchClip);
    }

    // Jump
    public void soundTach()
    {
        sound(jumpClip);
    }
}
