/*
 * Forwards ad and rating requests from buttons or other scripts to the MainAdsObject on the scene
 * object named "GlobalAdsObject", which it looks up once in Awake.
 */
using UnityEngine;

public class AdsCaller : MonoBehaviour
{
	
	public MainAdsObject mainAds;
	
	void Awake()
	{
		// GameObject.Find returns null when no active object has that name, so the GetComponent
		// call then throws and every later forwarding call fails.
		mainAds = GameObject.Find("GlobalAdsObject").GetComponent<MainAdsObject>();
	}
	
    public void showChartBoost()
    {
        mainAds.showChartBoost();
    }

    public void showChartBoostOnExit()
    {
        mainAds.showChartBoostAndExit();
    }

    public void showUnityAds()
    {
        mainAds.showUnityAds();
    }

    public void showUnityAdsAndExit()
    {
        mainAds.showUnityAdsAndExit();
    }
    public void showAppLovin()
    {
        mainAds.showApplovin();
    }

    void ExitGameNow()
    {
        Debug.Log("Exiting the game");
        Application.Quit();
    }
	
	public void rateGame(){
		mainAds.rate();
	}

    public void showMixed()
    {

        mainAds.showMixed();
    }
}
