using UnityEngine;

public class CharChoose : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Stores the choice read by MyGameControl, where any value other than 1 or 2 falls back to 1.
	/// </summary>
	public void ChooseCharOne()
	{
		PlayerPrefs.SetInt ("CharNumber", 1);
		this.gameObject.SetActive (false);

	}

	public void ChooseCharTwo()
	{
		PlayerPrefs.SetInt ("CharNumber", 2);
        this.gameObject.SetActive (false);
	}
}
