using UnityEngine;

public class TitleContainerScript : MonoBehaviour {

    public GameObject free_title;
    public GameObject time_title;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Exactly one title is active after either call, and both fields must be assigned.
    /// </summary>
    public void ShowFreeTitle()
    {
        free_title.SetActive(true);
        time_title.SetActive(false);
    }

    public void ShowTimeTitle()
    {
        free_title.SetActive(false);
        time_title.SetActive(true);
    }
}
