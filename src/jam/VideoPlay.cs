using UnityEngine;
using UnityEngine.UI;

public class VideoPlay : MonoBehaviour {
    public MovieTexture video;
    private AudioSource audioSrc;

	// Use this for initialization
	void Start () {
        GetComponent<RawImage>().texture = video;
        audioSrc = GetComponent<AudioSource>();
        audioSrc.clip = video.audioClip;
        video.Play();
        audioSrc.Play();
    }
	
	// Update is called once per frame
	void Update () {
        if (!video.isPlaying)
        {
            // Runs each frame after the movie ends, until the menu replaces this scene.
            Application.LoadLevel("menu");
        }
    }
}
