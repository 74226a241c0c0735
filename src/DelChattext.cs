using UnityEngine;

public class DelChattext : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Removes this object and its children three seconds after Start.
		Destroy (this.gameObject, 3f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
