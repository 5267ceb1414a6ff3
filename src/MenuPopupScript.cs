using UnityEngine;

/// <summary>
/// Has no behaviour of its own; it can stay on the menu popup object without affecting it.
/// </summary>
public class MenuPopupScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
