using UnityEngine;

/// <summary>
/// The menu scene's music. Its AudioSource holds the music, which the settings menu stops and plays
/// again through world.audio.
/// </summary>
public class World : MonoBehaviour {

	void Start () {
		// The music starts with the scene only when the stored setting has it on.
		if (GameObject.Find("System").GetComponent<GlobalSettings>().GetMusicOn()) {
			audio.Play();
		}
	}
}
