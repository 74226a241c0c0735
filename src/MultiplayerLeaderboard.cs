/*
 * Builds the daily leaderboard rows when the component wakes. It switches Users to the day top,
 * reads the user list, the real player's index and the player's stats, then clones the
 * "LineLeaderBoard" resource nine times. Each clone's Nick, Levels and Score texts are filled and
 * the clone is parented under textTable in display order. A displayed place is countPlaces minus
 * the list index, so the list's last entry is place one. The first two rows and the player's row
 * are coloured with rich-text tags. A helper builds space padding scaled for the font.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using Multiplayer;

/// <summary>
/// Fills textTable with nine rows from the daily top list: places 1 to 3, a "..." gap, two rows
/// above the local player, the player, and two rows below.
/// </summary>
public class MultiplayerLeaderboard : MonoBehaviour {
	/// <summary>
	/// Receives the row objects as children, in the order they are created.
	/// </summary>
	public GameObject textTable;

	/// <summary>
	/// The table is filled as soon as the panel object wakes.
	/// </summary>
	void Awake()
	{
		LoadKey();
	}

	void Update()
	{

	}

	/// <summary>
	/// Each call appends nine new rows to textTable and never removes rows added earlier.
	/// </summary>
	public void LoadKey()
	{
		// Selects the daily period first, so currentUsers and the position below are read after
		// that switch.
		Users.Instance.ChangeTop(Users.Period.DAY);



		// Place equals countPlaces minus index: index 99 becomes place 1 and index 98 becomes
		// place 2. Reading indices 99 to 97 requires the list to hold at least 100 entries.
		int countPlaces = 100;


		// Rows treat this list as ordered worst first and best last.
		List<User> users = Users.Instance.currentUsers;
		// Index of the real player in users. The neighbour rows read posR+2 down to posR-2, so
		// posR must lie between 2 and users.Count-3.
		int posR = Users.Instance.GetCurrentPositionRealPlayer ();
		// The player's own row is drawn from these static values, not from users[posR].
		string nickR = Users.NickNameRealUser;
		int scoreR = Users.ScoreRealUser;
		int levelR = Users.LevelRealUser;


		#region for



		// Loaded once and cloned for every row below.
		GameObject tempLine = Resources.Load("LineLeaderBoard") as GameObject;
		GameObject objLinePanel = Instantiate(tempLine);

		if (tempLine != null)
		{
			tempLine.transform.localScale = Vector3.one;
			objLinePanel.transform.localScale = Vector3.one;
			// Texts are told apart by GameObject name. Children named Nick, Levels and Score get
			// text, and every child gets its scale reset.
			Text[] textArray = objLinePanel.GetComponentsInChildren<Text>();
			foreach (var item in textArray)
			{

				Debug.Log("item" + item);
				Debug.Log("name:" + item.name);

				if (item.name == "Nick") {
					// The lime colour tag marks first place, and the "1." prefix is fixed text,
					// not computed.
					item.text = "<color=\"lime\">1."+users[countPlaces-1].name + "</color>";
				}

				if (item.name == "Levels") {
					item.text = "<color=\"lime\">"+users[countPlaces-1].level + "</color>";
				}
				if (item.name == "Score") {
					item.text = "<color=\"lime\">"+users[countPlaces-1].score + "</color>";
				}

                // The text and its row are forced to unit scale, and the row's scale is set again
                // on every pass with the same value.
                item.transform.localScale = Vector3.one;
				objLinePanel.transform.localScale = Vector3.one;

			}
			// This row becomes textTable's next child, after any rows already there, which fixes
			// its position in the table.
			objLinePanel.transform.SetParent(textTable.transform);
		}
		else
			Debug.LogError("[MultiplayerPanel] Missing prefab");
	
		#endregion


		#region for

		// Second row, cloned from the same template: place 2 in yellow, taken from index
		// countPlaces-2.
		GameObject tempLine1 = Instantiate(tempLine);
		if (tempLine != null) {
			tempLine.transform.localScale = Vector3.one;
			tempLine1.transform.localScale = Vector3.one;
			Text[] textArray1 = tempLine1.GetComponentsInChildren<Text> ();
			foreach (var item in textArray1) {
				Debug.Log ("item" + item);
				Debug.Log ("name:" + item.name);

				if (item.name == "Nick") {
					item.text = "<color=\"yellow\">2."+users [countPlaces - 2].name + "</color>";
				}

				if (item.name == "Levels") {
					item.text = "<color=\"yellow\">"+users [countPlaces - 2].level + "</color>";
				}
				if (item.name == "Score") {
					item.text = "<color=\"yellow\">" + users[countPlaces-2].score + "</color>"; 
				}

                item.transform.localScale = Vector3.one;
				tempLine1.transform.localScale = Vector3.one;

			}
			tempLine1.transform.SetParent (textTable.transform);
		} else
			Debug.LogError ("[MultiplayerPanel] Missing prefab");

		#endregion

		#region for

		GameObject tempLine2 = Instantiate(tempLine);
		if (tempLine != null) {
			tempLine.transform.localScale = Vector3.one;
			tempLine2.transform.localScale = Vector3.one;
			Text[] textArray2 = tempLine2.GetComponentsInChildren<Text> ();
			foreach (var item in textArray2) {
				Debug.Log ("item" + item);
				Debug.Log ("name:" + item.name);


                if (item.name == "Nick")
                {
                    // Third place carries no colour tag, so it uses the Text component's own
                    // colour.
                    item.text = "3." + users[countPlaces - 3].name;
                }

                if (item.name == "Levels")
                {
                    item.text = "" + users[countPlaces - 3].level;
                }
				if (item.name == "Score") {
					item.text = "" + users[countPlaces-3].score ;
				}

                item.transform.localScale = Vector3.one;
				tempLine2.transform.localScale = Vector3.one;

			}
			tempLine2.transform.SetParent (textTable.transform);
		} else
			Debug.LogError ("[MultiplayerPanel] Missing prefab");
		#endregion



		#region for

		// Gap row between the top three and the player's neighbourhood.
		GameObject tempLine3 = Instantiate(tempLine);
		if (tempLine != null) {
			tempLine.transform.localScale = Vector3.one;
			tempLine3.transform.localScale = Vector3.one;
			Text[] textArray3 = tempLine3.GetComponentsInChildren<Text> ();
			foreach (var item in textArray3) {
				Debug.Log ("item" + item);
				Debug.Log ("name:" + item.name);
				

                if (item.name == "Nick")
                {
                    item.text = "...";
                }

                if (item.name == "Levels")
                {
					item.text=  string.Empty;
                    // Besides emptying the level text, this disables the first Image found on the
                    // Levels object or its children, so the gap row shows no level image.
                    item.GetComponentInChildren<Image>().enabled = false;
                }
				if (item.name == "Score") {
					item.text = string.Empty ;
				}

                item.transform.localScale = Vector3.one;
				tempLine3.transform.localScale = Vector3.one;


			}
			tempLine3.transform.SetParent (textTable.transform);
		} else
			Debug.LogError ("[MultiplayerPanel] Missing prefab");
		#endregion



		#region for


		// First of the two entries ranked just ahead of the player. With countPlaces 100 and posR
		// 50, it shows users[52] as place 48.
		GameObject tempLine4 = Instantiate(tempLine);
		if (tempLine != null) {
			tempLine.transform.localScale = Vector3.one;
			tempLine4.transform.localScale = Vector3.one;
			Text[] textArray4 = tempLine4.GetComponentsInChildren<Text> ();
			foreach (var item in textArray4) {
				Debug.Log ("item" + item);
				Debug.Log ("name:" + item.name);

				if (item.name == "Nick") {
					// Formatted as place, dot and nickname, with no colour tag.
					item.text = (countPlaces-posR-2).ToString()+"."+users[posR+2].name;
				}

				if (item.name == "Levels") {
					item.text = "" + users[posR+2].level;
				}
				if (item.name == "Score") {
					item.text = "" +users[posR +2].score ;
				}

                item.transform.localScale = Vector3.one;
				tempLine4.transform.localScale = Vector3.one;


			}
			tempLine4.transform.SetParent (textTable.transform);
		} else
			Debug.LogError ("[MultiplayerPanel] Missing prefab");
		#endregion

		#region for

		// Index posR+1 is one place ahead: place 49 in the same example.
		GameObject tempLine5 = Instantiate(tempLine);
		if (tempLine != null) {
			tempLine.transform.localScale = Vector3.one;
			tempLine5.transform.localScale = Vector3.one;
			Text[] textArray5 = tempLine5.GetComponentsInChildren<Text> ();
			foreach (var item in textArray5) {
				Debug.Log ("item" + item);
				Debug.Log ("name:" + item.name);

				if (item.name == "Nick") {
					item.text = (countPlaces-posR-1).ToString()+"."+users[posR +1].name;
				}

				if (item.name == "Levels") {
					item.text = "" + users[posR + 1].level;
				}
				if (item.name == "Score") {
					item.text = "" + users[posR + 1].score ;
				}

                item.transform.localScale = Vector3.one;
				tempLine5.transform.localScale = Vector3.one;


			}
			tempLine5.transform.SetParent (textTable.transform);
		} else
			Debug.LogError ("[MultiplayerPanel] Missing prefab");
		#endregion


		#region for

		// The player's row, drawn in red at place countPlaces-posR, which is 50 when posR is 50.
		GameObject tempLine6 = Instantiate(tempLine);
		if (tempLine != null) {
			tempLine.transform.localScale = Vector3.one;
			tempLine6.transform.localScale = Vector3.one;
			Text[] textArray6 = tempLine6.GetComponentsInChildren<Text> ();
			foreach (var item in textArray6) {
				Debug.Log ("item" + item);
				Debug.Log ("name:" + item.name);

				if (item.name == "Nick") {
					item.text = "<color=\"red\">"+(countPlaces-posR).ToString()+"."+nickR+"</color>"; 
				}

				if (item.name == "Levels") {
					item.text = "<color=\"red\">" + levelR + "</color>";
				}
				if (item.name == "Score") {
					item.text = "<color=\"red\">" + scoreR + "</color>";
				}
				
                item.transform.localScale = Vector3.one;
				tempLine6.transform.localScale = Vector3.one;

			}
			tempLine6.transform.SetParent (textTable.transform);
		} else
			Debug.LogError ("[MultiplayerPanel] Missing prefab");

		#endregion

		#region for

		// Entries behind the player come from lower indices: users[49] shows place 51 in the
		// example.
		GameObject tempLine7 = Instantiate(tempLine);
		if (tempLine != null) {
			tempLine.transform.localScale = Vector3.one;
			tempLine7.transform.localScale = Vector3.one;
			Text[] textArray7 = tempLine7.GetComponentsInChildren<Text> ();
			foreach (var item in textArray7) {
				Debug.Log ("item" + item);
				Debug.Log ("name:" + item.name);

				if (item.name == "Nick") {
					item.text = (countPlaces-posR+1).ToString()+"."+users[posR - 1].name;
				}

				if (item.name == "Levels") {
					item.text = "" + users[posR-1].level ;
				}
				if (item.name == "Score") {
					item.text = "" + users [posR - 1].score;
				}

                item.transform.localScale = Vector3.one;
				tempLine7.transform.localScale = Vector3.one;


			}
			tempLine7.transform.SetParent (textTable.transform);
		} else
			Debug.LogError ("[MultiplayerPanel] Missing prefab");
		#endregion

		#region for

		// Last row: users[posR-2], shown as place 52 in the example.
		GameObject tempLine8 = Instantiate(tempLine);
		if (tempLine != null) {
			tempLine.transform.localScale = Vector3.one;
			tempLine8.transform.localScale = Vector3.one;
			Text[] textArray8 = tempLine8.GetComponentsInChildren<Text> ();
			foreach (var item in textArray8) {
				Debug.Log ("item" + item);
				Debug.Log ("name:" + item.name);

				if (item.name == "Nick") {
					item.text = (countPlaces-posR+2).ToString()+"."+users [posR - 2].name ;
				}

				if (item.name == "Levels") {
					item.text = "" + users[posR-2].level  ;
				}
				if (item.name == "Score") {
					item.text = "" + users [posR - 2].score ;
				}

                item.transform.localScale = Vector3.one;
				tempLine8.transform.localScale = Vector3.one;


			}
			tempLine8.transform.SetParent (textTable.transform);
		} else
			Debug.LogError ("[MultiplayerPanel] Missing prefab");
		#endregion

		// After all rows are added, resets the scale of every direct child of this component's own
		// object to one. Deeper descendants are not visited.
		for (int i = 0; i < this.gameObject.transform.childCount; i++) {
			this.gameObject.transform.GetChild (i).localScale = Vector3.one; 
		}
	
	}

	/// <summary>
	/// Returns a string of spaces whose length is count scaled by 2.379 and truncated.
	/// </summary>
	private string GenSeparator(int count)
	{
		// For example, a count of 10 gives 23.79, truncated to 23 spaces. A count of 0 or less
		// gives an empty string because the loop never runs.
		count = (int)(count * 2.379); // adjust for font

		string separator = String.Empty;
		for (int i = 0; i < count; i++)
		{
			// Each space is appended by concatenation, which makes a new string on every pass.
			separator += " ";
		}

		return separator;
	}
}
