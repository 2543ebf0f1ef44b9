using UnityEngine;

public class GameManager : MonoBehaviour {

	public bool isGame;
	public bool isTuto;
	public bool isMenu;
	public bool isOver;
	
	public GameObject overUI;
	public GameObject gameUI;
	
	public GameObject tutoObj;
	
	public AdsCaller adsCaller;
	
	
	// Use this for initialization
	void Awake() {
		adsCaller = GetComponent<AdsCaller>();
	}
	void Start () {
		
		
		// A missing "sound" key reads as 0, so audio starts muted until it is set to a non-zero
		// value.
		if(PlayerPrefs.GetInt("sound")==0){
			GetComponent<AudioSource>().volume = 0;
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {

	}
}
