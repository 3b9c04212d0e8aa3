using UnityEngine;

/// <summary>
/// Plays one of its clips on its AudioSource; MenuSystemSub picks the clip by level.
/// </summary>
public class MusicController : MonoBehaviour {

	public AudioClip[] clips;

	public void PlayMusic(int index) {
		GetComponent<AudioSource>().clip = clips[index];
		GetComponent<AudioSource>().Play();
	}

	public void StopMusic() {
		GetComponent<AudioSource>().Stop();
	}
}
