/*
 * Plays clips through the first idle AudioSource among this object's children. The manager itself
 * is found by tag on every access to its static properties.
 */
using UnityEngine;

public class SoundEffectManager : MonoBehaviour
{
    private AudioSource[] sources;
    
    public static SoundEffectManager Instance
    {
        get
        {
            // Returns the same result as OptionalInstance, including null.
            return OptionalInstance;
        }
    }

    public static SoundEffectManager OptionalInstance 
    {
        get
        {
            // The tag lookup runs on every access, and the result is null when no object carries
            // the tag.
            var optionalInstanceGameobject = GameObject.FindGameObjectWithTag("SoundEffectManager");

            if (optionalInstanceGameobject == null) 
            {
                return null;
            }
            
            return optionalInstanceGameobject.GetComponent<SoundEffectManager>();
        }
    }

    void Start()
    {
        sources = GetComponentsInChildren<AudioSource>();
    }

    public void Play(AudioClip clip)
    {
        // If every source is playing, the clip is silently dropped.
        foreach (var source in sources)
        {
            if (!source.isPlaying)
            {
                source.clip = clip;
                source.Play();
                break;
            }
        }
    }
}
