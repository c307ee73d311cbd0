// A stand-in for Unity's animation, rendering, audio and movie parts: not Unity. Nothing is drawn or heard.
namespace UnityEngine;

public class Animator : Behaviour
{
    public string state;
    /// <summary>
    /// Jumps straight to the state, ignoring transitionDuration; Unity blends.
    /// </summary>
    public void CrossFade(string stateName, float transitionDuration) => state = stateName;
}

public class MeshRenderer : Component
{
    public bool enabled = true;
}

public class Canvas : Behaviour { }
public class AudioClip : Object { }
public class Texture : Object { }

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool isPlaying;
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

// Plays for duration seconds of game time after Play.
public class MovieTexture : Texture
{
    public AudioClip audioClip;
    public float duration;
    float end;
    public bool isPlaying => Time.time < end;
    public void Play() => end = Time.time + duration;
}
