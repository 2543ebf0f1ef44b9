/*
 * Passes a chosen level number to gameLevelManager as a "StartLevel" message. DontRequireReceiver
 * avoids an error when nothing handles it.
 */
using UnityEngine;

public class MainLevelManager : MonoBehaviour {

	public int lastLevel;
	public GameObject gameLevelManager;
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void startLevel(int lvl){
		gameLevelManager.SendMessage("StartLevel",lvl,SendMessageOptions.DontRequireReceiver);
	}
	
}
