/*
 * Wraps one AudioSource. The properties and Play and Stop all go through Source, which adds the
 * component the first time any of them is used. Priority is only stored here and is never passed
 * to the AudioSource.
 */
using UnityEngine;

/// <summary>
/// One of SoundManager's channels (music, effects, ambience...): an AudioSource on the listener's
/// object, added with the channel.
/// </summary>
public class SoundSource : MonoBehaviour
{
    private AudioSource _source;

    private AudioSource Source
    {
        get
        {
            // The first access adds the component, and later accesses reuse it. A second
            // AudioSource is added only after this one has been destroyed.
            if (_source == null)
                _source = gameObject.AddComponent<AudioSource>();
            return _source;
        }
    }

    public int Priority { get; set; }

    public bool Loop
    {
        get { return Source.loop; }
        set { Source.loop = value; }
    }

    public float Volume
    {
        get { return Source.volume; }
        set { Source.volume = value; }
    }

    public float Time
    {
        get { return Source.time; }
        set { Source.time = value; }
    }

    public AudioClip Clip
    {
        get { return Source.clip; }
        set { Source.clip = value; }
    }

    public void Play()
    {
        Source.Play();
    }

    public void Stop()
    {
        Source.Stop();
    }
}
