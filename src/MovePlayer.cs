/*
 * Moves a 2D platformer character with physics. Each FixedUpdate first raycasts for ground, then
 * applies a jump, clears the jump flag after landing, and then sets horizontal speed from input.
 * Ladder triggers set isLadder, so Jump pushes the player up with a trigger collider that passes
 * through platforms. The horizontal position wraps between -18.5 and 18.5.
 */
using UnityEngine;

using System.Collections.Generic;
public class MovePlayer : MonoBehaviour {

	public float speed;
	public float jumpForce;
	public float secondJumpForce;
	public float maxJumpTime;
	float jumpChrono;
	public bool isGrounded;
	public bool jumpedOnce;
	public bool jumpedTwice;
	public bool isLadder;
	public List<Transform> groundCheckers = new List<Transform>();
	public Transform groundCheckLeft;
	public Transform groundCheckRight;
	public Animator anim;
	public LayerMask layer;
	RaycastHit2D hit;
	Rigidbody2D body;
	Vector2 velocity;
	public AudioClip walk1;
	public AudioClip walk2;
	public AudioClip jump1;
	public AudioClip jump2;
	public AudioClip touchGround;
	AudioSource audio;
	public GameObject smokePluff;
	public float timeBetweenSmokes;
	float smokeChrono;
	public Transform feet;
    public ParticleExplosion groundHitEffect;
    
    PolygonCollider2D myPolygon;
	// Use this for initialization
	void Start () {
	
		body = rigidbody2D;
		audio = GetComponent<AudioSource>();
		myPolygon = GetComponent<PolygonCollider2D>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void FixedUpdate()
	{
		groundCheckCode();
		jumpCode();
		// The flags clear only when the player is on the ground and not moving up, which stops a
		// new jump from firing again while the takeoff is still under way.
		if(jumpedOnce&&isGrounded&&body.velocity.y<=0){
			jumpedOnce = jumpedTwice = false;
		}
		
		walkCode();
		
		animeCode();
		
		
	}
	
	void animeCode(){
	
	}
	
	/// <summary>
	/// Needs isGrounded from groundCheckCode earlier in the same step. On a ladder there is no
	/// jumpedOnce limit: each physics step with Jump held adds an upward impulse of 5, and the
	/// collider becomes a trigger so the body passes through solid ground.
	/// </summary>
	void jumpCode(){
		if(isGrounded&&Input.GetButton("Jump"))
		{
			
			if(!isLadder){
		if(!jumpedOnce){
		body.AddForce(new Vector2(0,jumpForce),ForceMode2D.Impulse);
		anim.SetTrigger("doJump");
		audio.PlayOneShot(jump1);
		createPref(smokePluff,feet.position);
		jumpedOnce = true;
			}
			
			}else{
			body.AddForce(new Vector2(0,5f),ForceMode2D.Impulse);
			myPolygon.isTrigger = true;
			}
			
		}
	
	}
	
	/// <summary>
	/// Touching any trigger whose name does not contain "Ladder" ends ladder mode and makes the
	/// collider solid again.
	/// </summary>
	void OnTriggerStay2D(Collider2D coll){
		if(coll.name.Contains("Ladder")){
			isLadder=true;
		}else{
			isLadder=false;
			myPolygon.isTrigger = false;
			
		}
	}
	
	/// <summary>
	/// Leaving a ladder restores the solid collider and sets the vertical speed to 5, keeping the
	/// horizontal speed.
	/// </summary>
	void OnTriggerExit2D(Collider2D coll){
		
		if(coll.name.Contains("Ladder")){
			myPolygon.isTrigger = false;
			body.velocity = new Vector2(body.velocity.x,5f);
		}
	}
	
	
	
	void createPref(GameObject pref,Vector3 pos){
	
	
		Instantiate(pref,pos,pref.transform.rotation);
	
	}
	
	void walkCode(){
		velocity = body.velocity;
		// The input axis overwrites horizontal velocity and keeps the vertical part, so an axis of
		// 0.5 with speed 6 gives 3 units per second.
		velocity.x = Input.GetAxis("Horizontal")*speed;
		body.velocity = velocity;
		
		

		
		// The sign of the x scale sets the facing direction. At zero velocity the last facing
		// stays.
		if(velocity.x>0){
			transform.localScale = new Vector3(1,transform.localScale.y,transform.localScale.z);
		}else if(velocity.x<0){
			transform.localScale = new Vector3(-1,transform.localScale.y,transform.localScale.z);
		}
			
		Vector3 pos = transform.position;
		
		
		// Wraps the position across the screen edges: x = 18.6 becomes -18.5, and x = -18.6
		// becomes 18.5.
		if(pos.x>18.5f){
			pos.x = -18.5f;
		}
		
		if(pos.x<-18.5f){
			pos.x = 18.5f;
		}
		
		transform.position = pos;
		
		// While the player walks on the ground, each physics step adds a small upward impulse of
		// 1.5. Every 0.2 seconds the code plays walk1 and swaps the two clips, so footsteps
		// alternate.
		if(Mathf.Abs(velocity.x)>0&&isGrounded){
			body.AddForce(new Vector2(0,1.5f),ForceMode2D.Impulse);
			walkChrono+=Time.deltaTime;
			if(walkChrono>=0.2f){
				AudioClip temp = walk1;
				walk1 = walk2;
				walk2 = temp;
				audio.PlayOneShot(temp);
				walkChrono=0;
			}
			if(smokeChrono<timeBetweenSmokes){
			smokeChrono+=Time.deltaTime;
			}else{
				smokeChrono=0;
			}
			}
	}
	float walkChrono;
	/// <summary>
	/// The loop stops at the first checker whose ray finds ground within range. If none does,
	/// isGrounded keeps the false value from the last checker, and with an empty list it keeps its
	/// previous value.
	/// </summary>
	void groundCheckCode(){
	
	foreach(Transform groundCheckObj in groundCheckers){
		
		isGrounded = checkStateCode(groundCheckObj,-Vector2.up);
		anim.SetBool("isGrounded",isGrounded);
	
		if(checkStateCode(groundCheckObj,-Vector2.up)){
		isGrounded = true;
		anim.SetBool("isGrounded",isGrounded);
		break;
		}
	}
	// Unity's Mathf.Sign returns 1 for zero, so standing still reports the same airState as
	// rising.
	anim.SetFloat("airState",Mathf.Sign(body.velocity.y));
	}
	
		/// <summary>
		/// Casts up to 100 units along direction against the layer mask. It counts as contact only
		/// when the hit point lies within 0.5 units of the origin, measured at the player's z.
		/// Debug rays show green for contact, red for a hit that is too far, and blue for no hit.
		/// </summary>
		bool checkStateCode(Transform originObj,Vector2 direction)
	{
		bool returned = false;
		
		hit = Physics2D.Raycast(originObj.position,direction,100,layer.value);
		if(hit.collider!=null){
			if(Vector3.Distance(originObj.position,new Vector3(hit.point.x,hit.point.y,transform.position.z))<=0.5f){
				returned = true;
				Debug.DrawRay(originObj.position,new Vector3(direction.x,direction.y,0),Color.green);
			}else{
				Debug.DrawRay(originObj.position,new Vector3(direction.x,direction.y,0),Color.red);
			}
			
			return returned;
		}else{
			Debug.DrawRay(originObj.position,new Vector3(direction.x,direction.y,0),Color.blue);
		}
		return false;
	}
	void groundHit(){
		audio.PlayOneShot(touchGround);
        groundHitEffect.canExplode = true;
	}
}
