/*
 * Holds a vehicle's audio sources. On Awake it adds its own carStop source, which plays the stop
 * clip through Effect's mixer group, and it starts any tank sound.
 */
using UnityEngine;

public class Cars_Sound : MonoBehaviour {
	public AudioSource Engine;
	public AudioSource Effect;
	public AudioSource carStop;

	public AudioSource tankSound;

	private void Awake()
	{
		carStop = this.gameObject.AddComponent<AudioSource>();
		carStop.playOnAwake = false;
		carStop.loop = false;
		carStop.outputAudioMixerGroup = Effect.outputAudioMixerGroup;
		carStop.clip = Manager_Sound.s_Instance.GetCarEffectStop();

		if (tankSound != null)
		{
			tankSound.Play();
		}
	}
}
