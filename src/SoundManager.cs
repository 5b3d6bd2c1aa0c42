using UnityEngine;

public class SoundManager : MonoBehaviour {

	private static SoundManager instance;

	void Awake () {
		instance = this;
	}

	// Zvuk poena: AudioSource na objektu SoundManager-a
	public static void PlayPoeni()
	{
		instance.GetComponent<AudioSource>().Play();
	}
}
