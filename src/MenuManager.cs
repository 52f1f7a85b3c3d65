/*
 * Drives the main menu. Start makes sure the player is signed in to Google Play Games and colors
 * socialLights by the outcome. The click handlers switch menu panels, load one scene per game
 * mode, or open the platform's achievement and leaderboard screens. Exit signs out before
 * quitting.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;

public class MenuManager : MonoBehaviour
{
	public Material correctMat;
	public Material incorrectMat;
	public Material nullMat;

	public GameObject mainMenu;
	public GameObject playMenu;
	public GameObject settingsMenu;
    public List<MeshRenderer> socialLights = new List<MeshRenderer>();
	
	// Use this for initialization
	void Start ()
	{		
		if (Social.localUser.authenticated)
		{
			SetLights(0);
		}
		else
		{
			// Activate makes Play Games the Social platform before sign-in is attempted. The
			// lights change only when the callback reports the result.
			PlayGamesPlatform.Activate();
			Social.localUser.Authenticate((bool success) =>
			{
				if(success)
				{
					SetLights(0);
				}
				else
				{
					SetLights(1);
				}
			});
		}
	}

	void SetLights(int outcome)
	{
		// Outcome 0 means signed in and 1 means sign-in failed. Any other value leaves the lights
		// unchanged.
		if (outcome == 0)
		{
			foreach (MeshRenderer light in socialLights)
			{
				light.material = correctMat;
			}
		}
		else if (outcome == 1)
		{
			foreach (MeshRenderer light in socialLights)
			{
				light.material = incorrectMat;
			}
		}
	}	

	public void OnClick_Play ()
	{
		mainMenu.SetActive(false);
		playMenu.SetActive(true);
	}

	public void OnClick_Settings ()
	{
		// Settings hides both other panels, and OnClick_Back restores the main menu alone.
		mainMenu.SetActive(false);
		playMenu.SetActive(false);
		settingsMenu.SetActive(true);
	}

	public void OnClick_Normal ()
	{
		// Each game mode is a separate scene, loaded by name.
		Application.LoadLevel("Game_Normal");
	}

	public void OnClick_Hardcore ()
	{
		Application.LoadLevel("Game_Hardcore");
	}

	public void OnClick_Zen ()
	{
		Application.LoadLevel("Game_Zen");
	}

	public void OnClick_Achievements ()
	{
		Social.ShowAchievementsUI();
	}

	public void OnClick_Leaderboards ()
	{
		Social.ShowLeaderboardUI();
	}

	public void OnClick_Exit ()
	{
        if (Social.localUser.authenticated)
        {
            // Only a signed-in user is signed out before the application quits.
            PlayGamesPlatform.Instance.SignOut();
        }
		Application.Quit();
	}

	public void OnClick_Back ()
	{
		mainMenu.SetActive(true);
		playMenu.SetActive(false);
		settingsMenu.SetActive(false);
	}
}
