/*
 * Plays random clips at random intervals, scheduled on the DSP clock. Playback rotates through
 * three child AudioSources, so earlier clips keep playing while later ones start. The first clip
 * plays two seconds after Start.
 */
using UnityEngine;
using UnityEngine.Audio;


public class ScreamPlayer : MonoBehaviour
{
    public AudioClip[] clips = new AudioClip[5];

    double nextEventTime;

    int flip = 0;
    public AudioMixerGroup bgMusicMixerGroup;
    AudioSource[] audioSources = new AudioSource[3];
    bool running;

    bool start = true;


    void Start()
    {


        for (int i = 0; i < audioSources.Length; i++)
        {
            GameObject child = new GameObject("Player");
            child.transform.parent = gameObject.transform;
            audioSources[i] = child.AddComponent<AudioSource>();

            audioSources[i].outputAudioMixerGroup = bgMusicMixerGroup;

        }

        nextEventTime = AudioSettings.dspTime + 2.0;

        running = true;
    }

    void Update()
    {
        if (!running)
            return;

        // Each clip is scheduled one second before its start time.
        if (AudioSettings.dspTime + 1.0 > nextEventTime)
        {

            audioSources[flip].clip = clips[Random.Range(0, clips.Length)];
            audioSources[flip].PlayScheduled(nextEventTime);


           
            // The next clip starts 1.5 to 5 seconds after this one starts, whatever this clip's
            // length.
            nextEventTime += Random.Range(1.5f, 5f);
            // flip cycles 0, 1, 2, so a source is reused only every third clip.
            if(flip == audioSources.Length - 1)
            {
                flip = 0;
            }
            else
            {
                flip++;
            }
        }
    }
}
