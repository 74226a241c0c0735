/*
 * Keeps one leaderboard window as a static Instance and shares its Canvas through a static field.
 * ShowLeaderboard creates the window from Resources when none exists, pauses the app and brings
 * the canvas to the front through UIManager. Close unpauses the app, removes the canvas and
 * destroys the window. Escape closes the window only while its canvas is on top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Multiplayer;

public class MultiplayerPanel : MonoBehaviour {
	const string PREFAB_NAME = "MultiplayerPanel";

	public static MultiplayerPanel Instance;

	private static Canvas canvas;

	void Awake()
	{
		// A second copy destroys itself, yet canvas is still read from the surviving Instance.
		if (Instance == null)
			Instance = this;
		else
			Destroy(gameObject);


		
		canvas = Instance.GetComponent<Canvas> ();
		UIManager.SetToFront (canvas);
	}
	

	void Update()
	{
		if (UIManager.isTopWindow (canvas) && Input.GetKeyDown (KeyCode.Escape)) {
			Close ();
		}
	}

	public static void ShowLeaderboard()
	{
		if (Instance == null)
		{
			MultiplayerPanel prefab = Resources.Load<MultiplayerPanel>(PREFAB_NAME);
			if (prefab != null)
			{
				// Instantiating runs the clone's Awake, which sets canvas before SetToFront below
				// uses it.
				Instance = Instantiate(prefab);
			}
			else
				Debug.LogError("[MultiplayerPanel] Missing prefab");
		}
		AppInfo.Instance.Pause = true;

		UIManager.SetToFront (canvas);

	}

	public static void CloseLeaderBoard()
	{
		if (Instance != null) {
			Instance.Close ();
			UIManager.Remove (canvas);
		} 
	}

	public void Sharing()
	{
		SharingUI.Instance.Show(XLocalization.Get("Your score")+ " " + Users.ScoreRealUser.ToString(), string.Empty, string.Empty,
			XLocalization.Get("My score in this game")+ " " + Users.ScoreRealUser.ToString(), delegate(Facebook.Unity.IShareResult result) {
				print ("Facebook sharing complete");
			}, delegate(bool success) {
				print ("Twitter sharing complete");
			});
	}

	public void AchievementsButton(){
		if (AchievementsUI.Instance != null) {
			AchievementsUI.Instance.ShowProfileWindow ();
		}
	}

	public void Close()
	{
		AppInfo.Instance.Pause = false;
		UIManager.Remove (canvas);
		Destroy(gameObject);
	}
}
