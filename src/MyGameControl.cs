using UnityEngine;

public class MyGameControl : MonoBehaviour {
	public ManagerMainPlayer managerMainPlayer_1;
	public ManagerMainPlayer managerMainPlayer_2;
	public Transform trManagerBots_1;
	public Transform trManagerBots_2;
	int charNumber;
	Game gameLink;

	/// <summary>
	/// Runs in Awake so Game's references are set before Start methods use them. Needs a Game
	/// component on this object or a parent.
	/// </summary>
	void Awake()
	{
		//get link to the main component
		gameLink = GetComponentInParent<Game>();

		//get info about chosen character
		charNumber = PlayerPrefs.GetInt("CharNumber");

		// GetInt returns 0 when no choice was saved. That value and any other unknown value fall
		// back to character 1.
		if ( charNumber != 1 && charNumber != 2)
			charNumber =1;

		//connecting characters according to select switch off another characters
		if( charNumber == 1)
		{
			gameLink.managerMainPlayer = managerMainPlayer_1;
			gameLink.trManagerBots = trManagerBots_1;
			managerMainPlayer_2.gameObject.SetActive(false);
			trManagerBots_2.gameObject.SetActive(false);
		}
		if( charNumber == 2)
		{
			gameLink.managerMainPlayer = managerMainPlayer_2;
			gameLink.trManagerBots = trManagerBots_2;
			managerMainPlayer_1.gameObject.SetActive(false);
			trManagerBots_1.gameObject.SetActive(false);
		}

	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
