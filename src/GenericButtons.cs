/*
 * Public handlers for UI buttons: scene loading, quitting, opening links, pausing and rating
 * prompts. Ad actions are forwarded with BroadcastMessage to a scene object named GlobalAdsObject,
 * so that object has to exist for Find to return it.
 */
using UnityEngine;

public class GenericButtons : MonoBehaviour
{
	public GameObject pauseUI;
	public GameObject menuPanel;
	public GameObject ratePanel;

	public void LoadScene (string sceneName)
	{
		// A name containing TheMenu also broadcasts showMixed before loading, and a name
		// containing this reloads the current scene.
		if(sceneName.Contains("TheMenu"))
		{
			GameObject.Find("GlobalAdsObject").BroadcastMessage("showMixed");
			Application.LoadLevel(sceneName);
		}
		else if(sceneName.Contains("this"))
		{
			Application.LoadLevel(Application.loadedLevel);
		}
		else
		{
			Application.LoadLevel(sceneName);
		}
	}

	public  void  ExitGame()
	{
		Debug.Log("Exiting the game");
		Application.Quit();
	}

	public  void  OpenURL (string url)
	{
		Application.OpenURL(url);
	}
	
	public void openPromo()
	{
	}
	
	public void MoreGame()
	{	
	}

	public void RateGame()
	{
		GameObject.Find("GlobalAdsObject").BroadcastMessage("rate");
	}
	
	
	public void showChartBoostOnExit()
	{
		GameObject.Find("GlobalAdsObject").BroadcastMessage("showChartBoostAndExit");
		// Quitting waits three seconds after the exit ad broadcast.
		Invoke("ExitGame",3.0f);
	}
	
	public void showChartBoost()
	{
		GameObject.Find("GlobalAdsObject").BroadcastMessage("showChartBoost");
	}
	
	public void showUnityAds()
	{
		GameObject.Find("GlobalAdsObject").BroadcastMessage("showUnityAds");
	}
	
	public void RemoveAds()
	{
		Debug.Log("remove ads");
	}
	
	public void Pause()
	{
		if(!pauseUI.activeSelf)
		{
			pauseUI.SetActive(true);
			// A time scale of zero freezes everything driven by Time.deltaTime; a second press
			// restores it to 1.
			Time.timeScale = 0.0f;
			showChartBoost();
		}
		else
		{
			pauseUI.SetActive(false);
			Time.timeScale = 1.0f;
		}
	}

	public void RateNow()
	{
		// The RateUs preference stores the player's choice as rated, later or never.
		PlayerPrefs.SetString("RateUs","rated");
		RateGame();
		ratePanel.SetActive(false);
		menuPanel.SetActive(true);
	}

	public void RateLater()
	{
		PlayerPrefs.SetString("RateUs","later");
		ratePanel.SetActive(false);
		menuPanel.SetActive(true);
	}

	public void RateNever()
	{
		PlayerPrefs.SetString("RateUs","never");
		ratePanel.SetActive(false);
		menuPanel.SetActive(true);
	}
}
