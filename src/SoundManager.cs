using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioClip SuspenseBackground;
    public AudioClip IncreasedSuspenseAudio;
    public AudioClip Droplet;
    public AudioClip HeelSteps;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Adds a new AudioSource on this object each call; randomRepeat is not read.
    /// </summary>
    void CreateAudioSource(AudioClip clip, bool loop, bool randomRepeat)
    {
        AudioSource tempAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        tempAudioSource.clip = clip;

        //parameters
        tempAudioSource.loop = loop;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
