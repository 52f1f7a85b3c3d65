/*
 * Runs a round-based matching game. Each round spawns a random prefab from nodes at every point in
 * nodePoints, and the player clicks objects tagged seqselect to match them in order. Every click
 * is checked by ValidateNode, which sets the matching nodeLights entry to correctMat or
 * incorrectMat. After four clicks, FinalValidate either starts a new round with a higher score or
 * ends the game. GameOver reports the score to a leaderboard chosen by gameMode, and ShowResults
 * reports score achievements and may show an ad before the results screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GooglePlayGames;

public class GameManager : MonoBehaviour
{
	public List<GameObject> nodePoints = new List<GameObject>();
	public List<GameObject> nodes = new List<GameObject>();
	/// <summary>
	/// Holds the spawned instances of the current round, one per node point in nodePoints order,
	/// and is compared by name against nodesSelected.
	/// </summary>
	public List<GameObject> nodesAdded = new List<GameObject>();
	/// <summary>
	/// Must already hold enough slots for every position, because Update writes into it by index
	/// and never adds.
	/// </summary>
	public List<GameObject> nodesSelected = new List<GameObject>();

	public string gameMode;

	public GameObject errorScreen;
	public GameObject resultsScreen;
	public Text scoreText;

	public List<GameObject> nodeLights = new List<GameObject>();

	/// <summary>
	/// The next position to click, from 0 to 4. Clean resets it to 0, and the round ends when it
	/// reaches 4.
	/// </summary>
	public int sequencePoint;
	/// <summary>
	/// Never reset in this class, so wrong picks accumulate across rounds until more than two end
	/// the game.
	/// </summary>
	public int nodeFails;
	public int sequenceScore;

	public float AnswerTime = 2f;

	public Material correctMat;
	public Material incorrectMat;
	public Material nullMat;

	public bool cantClick;
	/// <summary>
	/// Keeps Update from starting a second FinalValidate while the first is waiting.
	/// GenerateSequence clears it again.
	/// </summary>
	bool validating;

	public TimeSlider timeSlider;

	bool adsEnabled;

	void Start ()
	{
        // GenerateSequence runs only up to its first wait here. It uses timeSlider after that 0.1
        // s wait, by which point the next line has assigned it.
        StartCoroutine(GenerateSequence());
        timeSlider = FindObjectOfType<TimeSlider>();

		sequenceScore = 0;

        if (Advertisement.isSupported)
        {
			// If rand is below 0.1, ads stay off for this scene load, so roughly one load in ten
			// shows no ad.
			float rand = UnityEngine.Random.Range(0f, 1f);
			if (rand < 0.1f)
			{
				adsEnabled = false;
			}
			else
			{
				adsEnabled = true;
				Advertisement.Initialize("YOUR_ADS_GAME_ID", false);
			}
        }
	}

	void Update ()
	{
		if (Input.GetMouseButtonDown(0) && !cantClick)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit raycastHit;
			if (Physics.Raycast(ray, out raycastHit))
			{
				// Clicks on anything not tagged seqselect are ignored.
				if (raycastHit.collider.gameObject.tag == "seqselect")
				{
					nodesSelected[sequencePoint] = raycastHit.collider.gameObject;
					ValidateNode(sequencePoint);
				}
			}
		}

		// This is checked every frame once the fourth pick has advanced sequencePoint to 4.
		if (sequencePoint == 4 && !validating)
		{
			validating = true;
			StartCoroutine(FinalValidate());
		}
	}

	IEnumerator FinalValidate()
	{
		cantClick = true;
		yield return new WaitForSeconds(0.1f);

		// A total of three or more wrong picks ends the game.
		if (nodeFails > 2)
		{
			FailSequence();
		}
		else
		{
			PassSequence();
		}
	}

	IEnumerator GenerateSequence()
	{
		// Clean reaches yield break without waiting, so it completes inside StartCoroutine. Old
		// instances are queued for destruction and sequencePoint is 0 before the wait begins.
		StartCoroutine(Clean());
		yield return new WaitForSeconds(0.1f);
		Debug.Log("STARTING INSTANTIATION");

		foreach (GameObject point in nodePoints)
		{
			int randomIndex = UnityEngine.Random.Range(0, nodes.Count);//Chooses a random index from the node list
			GameObject newNode = Instantiate(nodes[randomIndex], point.transform.position, point.transform.rotation) as GameObject;//Makes that chosen index a new game object
			// Instantiate appends "(Clone)" to the name, so restoring the prefab name is what lets
			// ValidateNode match by name.
			newNode.name = nodes[randomIndex].name;//New name
			// Clearing the tag keeps spawned copies from passing the seqselect check in Update.
			newNode.tag = "Untagged";

			nodesAdded.Add(newNode);//Adds it to a sequence instance list
		}

		// Clicks are re-enabled only after the new round is fully spawned.
		cantClick = false;
		validating = false;
        timeSlider.UpdateTimeSlider();
	}

	IEnumerator Clean()
	{
		foreach (GameObject node in nodesAdded)
		{
			Destroy(node.gameObject);
		}

		nodesAdded.Clear();
		Debug.Log("LIST CLEARED");
		nodesAdded = new List<GameObject>(4);
		Debug.Log("LIST STARTED");

		foreach (GameObject light in nodeLights)
		{
			// All lights go back to nullMat so the new round starts unmarked.
			light.GetComponent<MeshRenderer>().material = nullMat;
		}

		sequencePoint = 0;
		yield break;
	}

	void ValidateNode(int index)
	{
		// The match is by name only. For example, if slot 2 spawned "X" and the clicked object is
		// named "X", nodeLights[2] gets correctMat.
		if (nodesAdded[index].name == nodesSelected[index].name)
		{
			nodeLights[index].GetComponent<MeshRenderer>().material = correctMat;
		}
		else if (nodesAdded[index].name != nodesSelected[index].name)
		{
			nodeLights[index].GetComponent<MeshRenderer>().material = incorrectMat;
			nodeFails++;
		}

		// The position advances on wrong picks too, so every round takes exactly four clicks.
		sequencePoint++;
	}

	void PassSequence()
	{
		// The new round's coroutine starts before the score increments, and its 0.1 s wait is
		// already pending.
		StartCoroutine(GenerateSequence());
		sequenceScore++;

	}

	void FailSequence()
	{
		GameOver();
	}

	public void GameOver()
	{
		errorScreen.gameObject.SetActive(true);

		// The score is reported only for a signed-in user with a known gameMode. Every other case
		// goes straight to ShowResults.
		if (Social.localUser.authenticated)
		{
			if (gameMode == "normal")
			{
				// If reporting succeeds, the results are shown. If it fails, the Menu scene loads
				// without showing results. The other two modes below work the same way.
				Social.ReportScore(sequenceScore, "LEADERBOARD_NORMAL_ID", (bool success) =>//Normal
	  			{
	  				if (success)
	  				{
	  					ShowResults();
	  				}
	  				else
	  				{
	  					Application.LoadLevel("Menu");
	  				}
	  			});
			}
			else if (gameMode == "hardcore")
			{
				Social.ReportScore(sequenceScore, "LEADERBOARD_HARDCORE_ID", (bool success) =>//Hardcore
	  			{
	  				if (success)
	  				{
	  					ShowResults();
	  				}
	  				else
	  				{
	  					Application.LoadLevel("Menu");
	  				}
	  			});
			}
			else if (gameMode == "zen")
			{
				Social.ReportScore(sequenceScore, "LEADERBOARD_ZEN_ID", (bool success) =>//Zen
	  			{
	  				if (success)
	  				{
	  					ShowResults();
	  				}
	  				else
	  				{
	  					Application.LoadLevel("Menu");
	  				}
	  			});
			}
			else
			{
				ShowResults();
			}
		}
		else
		{
			ShowResults();
		}
	}

	public void ShowResults()
	{
		// Each threshold is checked on its own, so a score of 60 reports the 10, 25 and 50
		// achievements in one call, each at 100 percent.
		if (sequenceScore >= 10)
		{
			Social.ReportProgress("ACHIEVEMENT_10_ID", 100.0, (bool success) =>
	   {
	   	//Achievement
	   });
		}

		if (sequenceScore >= 25)
		{
			Social.ReportProgress("ACHIEVEMENT_25_ID", 100.0, (bool success) =>
	   {
	   	//Achievement
	   });
		}

		if (sequenceScore >= 50)
		{
			Social.ReportProgress("ACHIEVEMENT_50_ID", 100.0, (bool success) =>
	   {
	   	//Achievement
	   });
		}

		if (sequenceScore >= 75)
		{
			Social.ReportProgress("ACHIEVEMENT_75_ID", 100.0, (bool success) =>
	   {
	   	//Achievement
	   });
		}

		if (sequenceScore >= 100)
		{
			Social.ReportProgress("ACHIEVEMENT_100_ID", 100.0, (bool success) =>
	   {
	   	//Achievement
	   });
		}

		if (sequenceScore >= 200)
		{
			Social.ReportProgress("ACHIEVEMENT_200_ID", 100.0, (bool success) =>
	   {
	   	//Achievement
	   });
		}

        // Results show immediately when ads are unsupported or turned off for this load. With ads
        // on, a ready video is shown and HandleShowResult opens the results. If no video is ready,
        // level 2 loads instead and the results screen never appears.
        if (Advertisement.isSupported)
        {
			if(adsEnabled)
			{
				if (Advertisement.IsReady("rewardedVideoZone"))
				{
					var options = new ShowOptions { resultCallback = HandleShowResult };
					Advertisement.Show("rewardedVideoZone", options);
				}
				else
				{
					Time.timeScale = 1;
					Application.LoadLevel(2);
				}
			}
			else
			{
				errorScreen.SetActive(false);
				resultsScreen.SetActive(true);
				scoreText.text = sequenceScore.ToString();
			}
        }
        else
        {
            errorScreen.SetActive(false);
            resultsScreen.SetActive(true);
            scoreText.text = sequenceScore.ToString();
        }
		
	}

	void HandleShowResult(ShowResult result)
	{
		// All three outcomes open the same results screen, and only Finished logs a message.
		switch(result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			errorScreen.SetActive(false);
			resultsScreen.SetActive(true);
			scoreText.text = sequenceScore.ToString();
			break;
		case ShowResult.Skipped:
			errorScreen.SetActive(false);
			resultsScreen.SetActive(true);
			scoreText.text = sequenceScore.ToString();
			break;
		case ShowResult.Failed:
			errorScreen.SetActive(false);
			resultsScreen.SetActive(true);
			scoreText.text = sequenceScore.ToString();
			break;
		}
	}

	public void OnClick_Start ()
	{
	   // Reloads the current scene, which starts a fresh game with a score of 0.
	   Application.LoadLevel(Application.loadedLevel);
	}

	public void OnClick_Exit ()
	{
	   Application.LoadLevel("Menu");
	}
}
