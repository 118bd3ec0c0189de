/*
 * Plays background music without gaps by scheduling clips on the DSP clock. Playback alternates
 * between two child AudioSources, so one can be queued while the other still plays. The intro clip
 * is scheduled first, then random clips. Each segment's beat count and the bpm set when the next
 * clip starts.
 */
using UnityEngine;
using UnityEngine.Audio;


public class MusicPlayer : MonoBehaviour
{
    // In bpm
    public float bpm = 120;

    public int numBeatsPerSegment = 32;

    public AudioClip intro;
    // AudioClips to use.
    public AudioClip[] clips = new AudioClip[5];

    double nextEventTime;

    int flip = 0;
    public AudioMixerGroup bgMusicMixerGroup;
    AudioSource[] audioSources = new AudioSource[2];
    bool running;

    //Regelt ob es die Intromusik beim Starten des Games spielt
    bool start = true;
    

    void Start()
    {
        for (int i = 0; i < audioSources.Length; i++)
        {
            GameObject child = new GameObject("Player");
            child.transform.parent = gameObject.transform;
            audioSources[i] = child.AddComponent<AudioSource>();
            
            audioSources[i].outputAudioMixerGroup = bgMusicMixerGroup;
            Debug.Log(bgMusicMixerGroup.name);

        }

        // The first clip starts two seconds after Start.
        nextEventTime = AudioSettings.dspTime + 2.0;

        running = true;
    }

    void Update()
    {
        if (!running)
            return;

        // Each clip is scheduled one second before its start time, which gives the source time to
        // prepare.
        if (AudioSettings.dspTime + 1.0 > nextEventTime)
        {
            
            if (start)
            {
                audioSources[flip].clip = intro;
                start = false;
                numBeatsPerSegment = 40;
            }
            else
            {
                audioSources[flip].clip = clips[Random.Range(0, clips.Length)];
                numBeatsPerSegment = 32;
            }
            audioSources[flip].PlayScheduled(nextEventTime);
            
            
            // Example: 120 bpm with 32 beats gives 60 / 120 * 32 = 16 seconds; the 40-beat intro
            // gives 20 seconds.
            nextEventTime += 60.0f / bpm * numBeatsPerSegment;

            // Alternates between sources 0 and 1.
            flip = 1 - flip;
        }
    }
}
