using UnityEngine;

public class IntroAnimation : MonoBehaviour {
	public bool isLogo;
	public Sprite sprite;
	public Vector3 targetLocation;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Lerp at 4*deltaTime closes about 7% of the remaining gap per frame at 60 fps.
		if(!isLogo)
		transform.position= Vector3.Lerp(transform.position,targetLocation,4*Time.deltaTime);
		else{
			Invoke("changeSprite",0.25f);
		}
	}

	void changeSprite(){
		GetComponent<SpriteRenderer>().sprite= sprite;
	}
}
