using UnityEngine;
using System.Collections;

/// <summary>
/// Plays effects through the Camera's AudioSource; SoundBox must follow MessageID order, as the
/// enum value is the index.
/// </summary>
public class AudioManager : MonoBehaviour {

	public enum MessageID {PLAY_SOUND_ROCKETLAUNCH, PLAY_SOUND_BADGE, PLAY_SOUND_BOOSTPAD, PLAY_SOUND_CHARGECUBE, PLAY_SOUND_CHARGEPAD,
		PLAY_SOUND_CRYSTAL, PLAY_SOUND_CRYSTALPAD, PLAY_SOUND_DASHBOARLOOP, PLAY_SOUND_ERROR,
		PLAY_SOUND_FUELPAD, PLAY_SOUND_LIFT};

	public enum Fade { In, Out };

	AudioSource myAS;

	public AudioClip[] SoundBox;
	public Texture2D muteEnabledBtn;
	public Texture2D muteDisabledBtn;
	// Use this for initialization
	void Start () {

		myAS = GameObject.Find ("Camera").GetComponent<AudioSource> ();
		if (Options.enableSound) {
            GetComponent<AudioSource>().Play();
		}
	}

    public void PlaySound(MessageID message, bool loop = false, float volume = 1.0f)
    {
        if (Options.enableSound){
            myAS.loop = loop;
            myAS.volume = volume;
            // PlayOneShot ignores loop, so a looping sound plays as the source's clip.
            if (loop) { myAS.clip = SoundBox[(int)message]; myAS.Play(); }
            else myAS.PlayOneShot(SoundBox[(int)message]);
        }
    }

    public void PlaySoundWithFade(MessageID message, bool loop = false, float volume = 1.0f)
    {
        // The fade variant checks the music option, not enableSound.
        if (OperationResetGlobalVars._Music)
        {
            myAS.loop = loop;
            if (loop) { myAS.clip = SoundBox[(int)message]; myAS.Play(); }
            else myAS.PlayOneShot(SoundBox[(int)message]);
            StartCoroutine(FadeAudio(2.0f, Fade.In, volume));
        }
    }

	public void StopSound()
	{
		myAS.loop = false;
		myAS.Stop();
	}

    public void StopSoundWithFade()
    {
        StartCoroutine(FadeAudio(2.0f, Fade.Out, myAS.volume));
    }

	//used to see whether a sound is playing
	//this is used by the challenges to see if the star animation is done
	public bool isPlaying()
	{
		return myAS.isPlaying;
	}


    IEnumerator FadeAudio(float timer, Fade fadeType, float MaxVolume )
     {
        // Fade-in starts at 0, fade-out at the current volume.
        float start = fadeType == Fade.In ? 0.0f : myAS.volume;
        float end = fadeType == Fade.In ? MaxVolume : 0.0f;
        float i = 0.0f;
        // step*deltaTime is the fraction per frame; with timer 2 the fade spans about 2 s.
        float step = 1.0f/timer;

         while( i <= 1.0f ){
             i += step * Time.deltaTime;
             myAS.volume = Mathf.Lerp( start, end, i );
             yield return new WaitForSeconds(step * Time.deltaTime);
         }

         //Only stop the sound if the fade is Out, stopping the sound when fading in once caused critical bug
         if (fadeType == Fade.Out)
             myAS.Stop();
     }
}
