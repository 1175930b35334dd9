/*
 * Maps the plane's throttle to engine sound each frame. The sound setting is read once in Awake;
 * if it is off, the source stays at volume 0.
 */
using UnityEngine;

public class PlaneSound : MonoBehaviour 
{
	AudioSource source;

    float pitch;

    float volume;

    bool PlaySound;

    float volumeRate = 0.3f;

    float pitchRate = 0.1f;

    float maxPitch = 2f;


	void Awake()
	{
		source = GetComponent<AudioSource>();
        source.volume = 0f;

        PlaySound = SoundEnabler.GetIsSoundEnabled();
	}

    void Update()
    {
        if (PlaySound)
        {
            SetPitch();
            SetVolume();
        }
    }

    void SetPitch()
    {
        // Pitch is 0.1 × throttle + 0.3, capped at 2; throttle 12 gives 1.5.
        pitch = PlaneController.planeInctance.throttlePower * pitchRate + 3 * pitchRate;

        if(pitch > maxPitch)
            pitch = maxPitch;            

        source.pitch = pitch;
    }

    void SetVolume()
    {
        volume = PlaneController.planeInctance.throttlePower * volumeRate;
        source.volume = volume;
    }
}
