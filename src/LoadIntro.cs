using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadIntro : MonoBehaviour {
    public string sceneName;
    public float timer;
	// Use this for initialization
	void Start () {
		StartCoroutine("loadScene");
    }

    IEnumerator loadScene(){
        // Waits timer seconds of scaled time, so a timeScale of 0 stalls the scene change.
        yield return new WaitForSeconds(timer);
		Application.LoadLevel(sceneName);
    }
	// Update is called once per frame
	void Update () {
		
	}
}
