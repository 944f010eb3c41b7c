using UnityEngine;

/// <summary>
/// Plays a random button sound on its AudioSource.
/// </summary>
public class SoundEffectsManager : MonoBehaviour
{
    public static SoundEffectsManager Instance { get; private set; }

    [SerializeField] private AudioClip[] backSounds;
    [SerializeField] private AudioClip[] genericButtonSounds;

    private AudioSource audioSource;

    void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayRandomBackSound()
    {
        PlayRandom(backSounds);
    }

    public void PlayRandomGenericButtonSound()
    {
        PlayRandom(genericButtonSounds);
    }

    private void PlayRandom(AudioClip[] clips)
    {
        audioSource.clip = clips[Random.Range(0, clips.Length)];
        audioSource.Play();
    }
}
