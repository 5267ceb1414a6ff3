using UnityEngine;

/// <summary>
/// Sits on the object named SoundObject: plays the music, looping from Start, and the effects,
/// one clip for each SoundName. Kept across scenes so that the sound settings hold in the game too.
/// </summary>
public class AudioSourceController : MonoBehaviour {

	public AudioClip[] clips = new AudioClip[(int)SoundName.SOUND_MAX];
	public AudioClip bgm_clip;

	AudioSource bgm_source;
	AudioSource se_source;

	void Awake () {
		DontDestroyOnLoad(this);
		bgm_source = gameObject.AddComponent<AudioSource>();
		se_source = gameObject.AddComponent<AudioSource>();
	}

	void Start () {
		bgm_source.clip = bgm_clip;
		bgm_source.loop = true;
		bgm_source.Play();
	}

	public void PlaySound(SoundName name)
	{
		if( name < SoundName.SOUND_MAX )
		{
			se_source.PlayOneShot(clips[(int)name]);
		}
	}

	public void PlaySoundOnce(AudioClip clip)
	{
		se_source.PlayOneShot(clip);
	}

	public void setSystemONOFF(bool bgm, bool se)
	{
		bgm_source.mute = !bgm;
		se_source.mute = !se;
	}
}
