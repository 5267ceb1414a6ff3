/*
 * Plays game sounds through a lazily created, scene-persistent singleton. Every request goes to
 * the AudioSourceController on an object named SoundObject. Instance builds a new SoundManager
 * object on first use. Each public method first finds and caches that sound object, and does
 * nothing if it is absent.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    /// <summary>
    /// Only the Instance getter assigns this, so the first access to Instance creates the manager.
    /// </summary>
    static SoundManager mInstance;
    public GameObject sound_object = null;

    void Awake () {
        DontDestroyOnLoad(this);
    }

    public static SoundManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject go = new GameObject("SoundManager");
                mInstance = go.AddComponent<SoundManager>();
            }
            return mInstance;
        }
    }

	// Use this for initialization
	void Start () {

    }

	// Update is called once per frame
	void Update () {

    }

    GameObject GetSoundObject()
    {
        // The object is looked up by name once and then cached. A failed lookup leaves the field
        // null, so the next call searches again.
        if (sound_object == null)
        {
            sound_object = GameObject.Find("SoundObject");
        }
        return sound_object;
    }

    public void playSoundFXEvent(string name = null)
    {
        sound_object = GetSoundObject();

        // Unity's object check treats a destroyed sound object as missing, the same as null.
        if (sound_object)
        {
            // This is the default for a null or unrecognised name; for example, "jump" plays
            // SOUND_MENU_OK.
            SoundName sound_name = SoundName.SOUND_MENU_OK;

            switch (name)
            {
                case "new_puzzle":
                    sound_name = SoundName.SOUND_NEW_PUZZLE;
                    break;
                case "move":
                    sound_name = SoundName.SOUND_MAX;
                    break;
                case "merge":
                    sound_name = SoundName.SOUND_SMALL_MERGE;
                    break;
                case "merge_Big":
                    sound_name = SoundName.SOUND_BIG_MERGE;
                    break;
                case "puzzle_unlock":
                    sound_name = SoundName.SOUND_UNLOCK;
                    break;
                case "gold_pig":
                    sound_name = SoundName.SOUND_GOLD_PIG;
                    break;

                default:
                    break;
            }
            sound_object.GetComponent<AudioSourceController>().PlaySound(sound_name);
        }
    }


    public void playAudioClip(AudioClip clip)
    {
        sound_object = GetSoundObject();

        if (sound_object)
        {
            sound_object.GetComponent<AudioSourceController>().PlaySoundOnce(clip);
        }
    }


    public void SetSystemSoundSetting(bool bgm, bool se)
    {
        sound_object = GetSoundObject();

        if (sound_object)
        {
            sound_object.GetComponent<AudioSourceController>().setSystemONOFF(bgm, se);
        }
    }
}
