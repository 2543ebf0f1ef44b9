/*
 * Wraps the Unity Ads, Chartboost and AppLovin SDKs behind public methods that show interstitials,
 * quit the game after an ad, or open a store rating page. Awake first picks the Unity Ads ID for
 * the store in current, then initializes Unity Ads when the platform supports it, caches a
 * Chartboost interstitial and starts AppLovin. The same store choice decides which rating URL
 * opens and whether showMixed alternates networks, with lastAd as the toggle between calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main ads object.This class is using to call ads in our game either unity ads, applovin or chartboost.
/// </summary>
public class MainAdsObject : MonoBehaviour
{

    public string myUnityAdsID_Google;
    public string myUnityAdsID_ios;
    private string myUnityAdsID;

    public string rateGoogle;
    public string rateAmazon;
    public string rateIos;

    /// <summary>
    /// Toggle for showMixed: 0 means the next mixed call shows Unity Ads, 1 means it shows
    /// Chartboost.
    /// </summary>
    public int lastAd;

    public State current;

    public enum State
    {
        google,amazon,ios
    }

    // Use this for initialization
    void Awake()
    {
        initialize();
        //initilalize chartboost ad
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
        //initialize applovin ad
        AppLovin.InitializeSdk();

    }

    void setID(){
        // Matches on the enum name; for amazon neither branch runs, so myUnityAdsID keeps whatever
        // it already held.
        if (current.ToString().Contains("google"))
        {
            myUnityAdsID = myUnityAdsID_Google;

        }else if (current.ToString().Contains("ios"))
        {
            myUnityAdsID = myUnityAdsID_ios;
        }
    }

    /// <summary>
    /// Amazon always gets Chartboost; other stores alternate, e.g. lastAd 0 shows Unity Ads and
    /// sets 1, the next call shows Chartboost and sets 0 again.
    /// </summary>
    public void showMixed(){
        if (current.ToString().Contains("amazon"))
        {
            showChartBoost();
        }else if(lastAd==0)
        {
            showUnityAds();
            lastAd = 1;
        }
        else
        {
            showChartBoost();
            lastAd = 0;
        }
    }

    void initialize ()
    {
        // The ID has to be set before Advertisement.Initialize below reads it.
        setID();
        if (Advertisement.isSupported)
        {
            Advertisement.allowPrecache = true;
            //initialize unity ads
            Advertisement.Initialize(myUnityAdsID, true);
        }
        else
        {
            Debug.Log("Platform not supported");
        }
    }

    void callUnityAds ()
    {
        var options = new ShowOptions { pause = true, resultCallback = result => Debug.Log(result) };
	    Advertisement.Show(null, options);
    }


    public void showUnityAds ()
    {
        callUnityAds();
        Debug.Log("unity ads");
    }

    public void showUnityAdsAndExit()
    {
        Debug.Log("unity and exit");
        showUnityAds();
        StartCoroutine(exitGameAfter());
    }

    public void showChartBoostAndExit ()
    {
        Debug.Log("chart boost and exit");
        showChartBoost();
        StartCoroutine(exitGameAfter());
    }

    public void showChartBoost()
    {
        ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
        // Caches the next interstitial right after showing one, so a later call has an ad ready.
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
        Debug.Log("chart boost ");
    }

    public void showApplovinAndExit()
    {
        Debug.Log("applovin and exit");
        showApplovin();
        StartCoroutine(exitGameAfter());
    }

    public void showApplovin()
    {
        AppLovin.ShowInterstitial();
        Debug.Log("show applovin ");
    }


    IEnumerator exitGameAfter()
    {
        // Gives the ad three seconds to appear before Application.Quit runs.
        yield return new WaitForSeconds(3);
        Application.Quit();
        Debug.Log("Quit");
    }

    public void rate(){
        // Each store opens only its own rating link; no link opens if current matches none of the
        // three names.
        if (current.ToString().Contains("google"))
        {
            Application.OpenURL(rateGoogle);
        }
        else if (current.ToString().Contains("amazon"))
        {
            Application.OpenURL(rateAmazon);
        }
        else if (current.ToString().Contains("ios"))
        {
            Application.OpenURL(rateIos);
        }

    }

    public void More(){
        
    }
}
