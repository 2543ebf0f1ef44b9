/*
 * Holds the score and the game-mode flags, shows the rating panel on the menu, and runs the loss
 * sequence. During play it refreshes the score label each frame. BoxScript calls doLose once an
 * obstacle has stayed above the limit line too long. The ending greys the scene, stops the
 * circles, zooms the camera onto the hero, and shows the game-over UI after a delay.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;


public class AvoidManager : MonoBehaviour {


	public bool isGame;
	public bool isTuto;
	public bool isSecTuto;
	public bool isMenu;
	
	
	public int score;

	public Sprite blackAndWhite;
	public SpriteRenderer background;
	public Animator heroAnim;
	
	public SmoothCamera2D smoothCam;
	
	public AudioSource audio;
	public GameObject inGameUI;
	public GameObject overUI;
	public GameObject touchControl;
	
	public Text scoreText;
	
	
	public PlayerMovement hero;
	AdsCaller ads;
	public GameObject menuPanel;
	public GameObject ratePanel;
	
	public Text endingText;
	public List<string> endingQuote = new List<string>();
	
	public GameObject limitLine;
	
	public Transform circles;
	
	/// <summary>
	/// The "RateUs" preference works as a small state value. On the menu, "later" brings up the
	/// rating panel in place of the menu, together with an AppLovin ad. Elsewhere, a value holding
	/// none of "later", "rated" or "never", such as on a first run, is set to "later", so the next
	/// menu visit asks.
	/// </summary>
	void checkRate(){
		if(isMenu){
			if(PlayerPrefs.GetString("RateUs").Contains("later")){
				ratePanel.SetActive(true);
				menuPanel.SetActive(false);
				
				ads.showAppLovin();
				
				
			}
		}else{
			if(!(PlayerPrefs.GetString("RateUs").Contains("later")||PlayerPrefs.GetString("RateUs").Contains("rated")
				||PlayerPrefs.GetString("RateUs").Contains("never"))){
				PlayerPrefs.SetString("RateUs","later");
			}
		}
		
		print(PlayerPrefs.GetString("RateUs"));
	}
	
	
	// Use this for initialization
	void Start () {
	
	
		ads = GetComponent<AdsCaller>();
		audio = GetComponent<AudioSource>();
		// Time.timeScale carries across scene loads, so this makes the scene start at normal
		// speed.
		Time.timeScale = 1;
		
		
		checkRate();
	}
	
	// Update is called once per frame
	void Update () {
		if(isGame)
		scoreText.text = "Score: "+score;
	
	}
	
	
	
	public void doLose(){
		// touchControl is switched off further down, so a second call, for example from another
		// box that reached its alert time, does nothing.
		if(touchControl.activeSelf){
		limitLine.SetActive(false);
		// The int overload of Random.Range excludes its upper bound, so with 3 quotes it picks
		// index 0, 1 or 2. An empty list makes the indexer throw.
		endingText.text = endingQuote[Random.Range(0,endingQuote.Count)];
		hero.amDead = true;
		smoothCam.target = heroAnim.transform;
		// SmoothCamera2D lerps its orthographic size down toward this value and lowers its audio
		// pitch at the same time.
		smoothCam.targetSize = 2;
		background.sprite = blackAndWhite;
		foreach(Transform r in background.transform){
			r.GetComponent<SpriteRenderer>().sprite = blackAndWhite;
		}
		foreach(Transform c in circles){
			c.GetComponent<Circulate>().speed=0;
		}
		// Invoke calls showOver by name 1.5 seconds later, so the game-over panel appears after
		// the zoom has begun.
		Invoke("showOver",1.5f);
		
		touchControl.SetActive(false);
			inGameUI.SetActive(false);
		
		ads.showMixed();
		
		}
		
	}
	
	
	
	void showOver(){
	
		overUI.SetActive(true);
		
	}
	
}
