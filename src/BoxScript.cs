/*
 * Drives one falling obstacle box. A collision marks it as landed (didHit), and from then on it
 * counts time spent at or above the limit line. While it stays there it blinks and sounds an
 * alarm, and it ends the game once alertTime is reached. Leaving the ±6.5 x range, or losing all
 * health, triggers its explosion and adds a point. When the game stops being active, it freezes
 * and tints itself.
 */
using UnityEngine;



public class BoxScript : MonoBehaviour {

	public bool isBig;
	public bool didHit;
	public int health;
	public ObstacleMaker manager;
	public AudioClip explosion;
	public AudioClip hitGround1;
	public AudioClip hitGround2;
	
	AudioClip hitGround;
	
	
	public AudioClip alertSound;
	public float alertTime;
	float alertChrono;
	public bool isAlert;
	public Color dangerColor;
	public float colorTimer;
	float colorChrono;
	SpriteRenderer sprite;
	
	
	public Color overColor;


	// Use this for initialization
	void Start () {
	
		GetComponent<ParticleExplosion>().parent = GameObject.Find("Main Camera");
		// Random.Range(0,2) returns 0 or 1, so each box picks one of the two landing sounds at
		// start.
		int rand = Random.Range(0,2);
		if(rand==0){
			hitGround = hitGround1;
		}else{
			hitGround = hitGround2;
		}
		
		sprite = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
	
		// checkAlert runs first, so a box that triggers the loss in this frame is frozen by
		// checkGameState in the same frame.
		checkAlert();
		checkCleaned();
		checkHealth();
		
		checkGameState();
	}
	
	void checkGameState (){
	
		// Reaches the AvoidManager through the ObstacleMaker's manager field. Making the body
		// kinematic keeps physics from moving the box after play ends.
		if(!manager.manager.isGame){
			if(GetComponent<AudioSource>().isPlaying)
			GetComponent<AudioSource>().Stop();
			sprite.color = overColor;
			rigidbody2D.isKinematic=true;
		}
	
	
	}
	
	/// <summary>
	/// Health only falls through AttackMe on big boxes. The sound and the score point come on each
	/// frame while health is at or below zero.
	/// </summary>
	void checkHealth(){
	
		if(health<=0){
			manager.manager.audio.PlayOneShot(explosion);
						GetComponent<ParticleExplosion>().canExplode = true;
							manager.manager.score++;
		}
	}
	
	void checkCleaned(){
		if(transform.position.x<-6.5f||transform.position.x>6.5f){
			manager.manager.audio.PlayOneShot(explosion);
						GetComponent<ParticleExplosion>().canExplode = true;
							manager.manager.score++;
		}
	}
	
	/// <summary>
	/// Only landed boxes count. The timer adds up only while the box stays at or above the line.
	/// With alertTime 3, for instance, three seconds in a row end the game, and any dip below
	/// resets the timer, the colour and the sound.
	/// </summary>
	void checkAlert(){
	
		if(didHit){
			if(transform.position.y>=manager.limitLine.position.y){
			alertChrono+=Time.deltaTime;
				
		
			alertEffect();
			
				if(alertChrono>=alertTime){
					// isGame is cleared before doLose, so every box's checkGameState freezes it
					// from the next frame.
					manager.manager.isGame=false;
					manager.manager.doLose();
				}
			}else{
			GetComponent<AudioSource>().Stop();
				alertChrono=0;
				sprite.color = Color.white;
			}
		}
	
	
	}
	
	void alertEffect(){
	
		// The alarm waits until the box has been above the line for 0.75 seconds, which keeps
		// brief touches silent.
		if(!GetComponent<AudioSource>().isPlaying&&alertChrono>0.75f){
			GetComponent<AudioSource>().Play();
		}
		
		colorChrono+=Time.deltaTime;
		
		// Flips between white and dangerColor once every colorTimer seconds.
		if(colorChrono>colorTimer){
			
			if(sprite.color==Color.white){
				sprite.color = dangerColor;
			}else{
				sprite.color = Color.white;
			}
			colorChrono=0;
		}
	}
	
	void AttackMe(){
	
		if(isBig){
			health--;
		}
	
	}
	
	
	
	/// <summary>
	/// Contacts with the hero never count. A small box lands on any other contact. A big box that
	/// has not landed yet, on hitting a box that has landed, blows that box up without scoring and
	/// keeps falling. On hitting anything else, it lands.
	/// </summary>
	void OnCollisionEnter2D(Collision2D coll){
		
		if(!coll.gameObject.name.Contains("Hero")){
		if(!isBig){
			didHit=true;
			manager.manager.audio.PlayOneShot(hitGround);
		}else if(!didHit){
			
			if(coll.gameObject.name.Contains("box")&&coll.gameObject.GetComponent<BoxScript>().didHit){
         		manager.manager.audio.PlayOneShot(explosion);
                coll.gameObject.GetComponent<ParticleExplosion>().canExplode = true;
			}else if(!coll.gameObject.name.Contains("Hero")){
			didHit=true;
				manager.manager.audio.PlayOneShot(hitGround);
			
			}
			
		}
		
		
		
		
		}
		
	
	}
}
