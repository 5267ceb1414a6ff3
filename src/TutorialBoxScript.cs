/*
 * Hides the skip button on start and shows it again after time_limit seconds using a coroutine.
 * Both steps do nothing if no button is assigned.
 */
using UnityEngine;
using System.Collections;

public class TutorialBoxScript : MonoBehaviour {

    public GameObject button_skip;
    public float time_limit = 5f;

	// Use this for initialization
	void Start () {
        if (button_skip != null)
            button_skip.SetActive(false);

        StartCoroutine(delayEnable());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator delayEnable()
    {
        yield return new WaitForSeconds(time_limit);

        if (button_skip != null)
            button_skip.SetActive(true);
    }
}
