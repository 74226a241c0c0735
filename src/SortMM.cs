using UnityEngine;

public class SortMM : MonoBehaviour {

	//1-st layer of panels
	public GameObject charPanel;
	public GameObject playButtonToCharPanel;
	public GameObject logo;
	public GameObject settingButton;

	//2-nd layer of patnels
	public GameObject backToMM;


	// Use this for initialization
	void Start () {
		// Hides the character panel and back button so the scene opens on the main menu.
		charPanel.SetActive (false);
		backToMM.SetActive (false);

	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// ToCharMenu and ToMMenu set the same five objects to opposite states. A new panel must be
	/// added to both.
	/// </summary>
	public void ToCharMenu()
	{
		playButtonToCharPanel.SetActive (false);
		logo.SetActive (false);
		settingButton.SetActive (false);
		charPanel.SetActive (true);
		backToMM.SetActive (true);
	}

	public void ToMMenu()
	{
		playButtonToCharPanel.SetActive (true);
		logo.SetActive (true);
		settingButton.SetActive (true);
		charPanel.SetActive (false);
		backToMM.SetActive (false);
	}
}
