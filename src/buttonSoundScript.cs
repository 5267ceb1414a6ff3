using UnityEngine;

public class buttonSoundScript : MonoBehaviour {

    public AudioClip clip;

	// Use this for initialization
	void Start () {
		// This assignment replaces any onClick handler already on the listener.
		UIEventListener.Get (gameObject).onClick = new UIEventListener.VoidDelegate (ButtonClick);
	}
	
	// Update is called once per frame
	void Update () {
	}

	void ButtonClick( GameObject button ){
		// With no clip assigned, the click plays nothing.
		if( clip != null ){
            SoundManager.Instance.playAudioClip(clip);
        }
	}
}
