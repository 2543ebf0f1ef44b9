/*
 * Drives a 2D hero in FixedUpdate from on-screen ButtonOLD controls or keyboard keys while the
 * AvoidManager reports a running game. On each step it raycasts down for ground, sets the
 * horizontal velocity, jumps when grounded, and kicks with a forward raycast that sends AttackMe
 * to whatever it hits in range. Passing x ±6.5 knocks the hero back and disables control for 0.75
 * seconds through a coroutine. amDead switches to the cry animation and keeps control off.
 */
using UnityEngine;
using System.Collections;

public class PlayerMovement : MonoBehaviour
{
	public float speed;
	public float jumpForce;
	public Transform checkGround;
	public ButtonOLD leftArrow;
	public ButtonOLD rightArrow;
	public ButtonOLD jumpButton;
	public ButtonOLD attackButton;
	public bool isGrounded;
	private Animator anim;	
	private Rigidbody2D body;
	public float inputForce;
	public AvoidManager manager;
	public Transform attackObject;
	public bool canMove;
	public bool amDead;
	
	private AudioSource audio;
	public AudioClip hurtAudio;
	public AudioClip kickAudio;
	public AudioClip walkAudio1;
	public AudioClip walkAudio2;
	
	public bool isAttack;
	private RaycastHit2D hitAttack;
	public float attackDistance;
	private float attackTimer;
	private float timeBetweenAttacks = 0.5f;
	private RaycastHit2D hit;
	public LayerMask layer;
	public float groundDistance;
	// Use this for initialization
	void Start () 
	{
		body = rigidbody2D;
		anim = GetComponent<Animator>();
		audio = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void FixedUpdate()
	{
		if(manager.isGame)
		{
			if(canMove)
			{
				groundCheckCode();
				
				Move();
				
				Jump();
				
				AttackControl();
			}
			
			hurtHero();
		}
		
		if(amDead)
		{
			anim.SetBool("isCry",true);
			anim.SetBool("isGrounded",false);
			anim.SetBool("isKick",false);
			anim.SetBool("isHurt",false);
			anim.SetBool("isJump",false);
			
			canMove = false;
		}
	}
	
	void Move()
	{
		// Left takes priority over right; with no input the force is zero.
		if(leftArrow.isDown || Input.GetKey(KeyCode.LeftArrow))
		{
			inputForce = -1.0f;
		}
		else if(rightArrow.isDown  || Input.GetKey(KeyCode.RightArrow))
		{
			inputForce = 1.0f;
		}
		else if(!rightArrow.isDown && !leftArrow.isDown)
		{
			inputForce = 0.0f;
		}
		
		body.velocity = new Vector2(speed * inputForce,body.velocity.y);
		
		if(Mathf.Abs(body.velocity.x) > 0.0f)
		{
			anim.SetBool("isRun",true);
			
			// Facing is set by making the x scale the input sign, and AttackControl also uses that
			// sign as the kick direction.
			transform.localScale = new Vector3(inputForce,1,1);
		}
		else
		{
			anim.SetBool("isRun",false);
		}
	}
	
	void Jump()
	{
		if(isGrounded)
		{
			if(jumpButton.isDown || Input.GetKey(KeyCode.Space))
			{
				// The force is added on every grounded physics step while the input is held.
				body.AddForce(new Vector2(0.0f,jumpForce));
				anim.SetBool("isJump",true);
			}
		}
	}
	
	void AttackControl()
	{
		if(attackButton.isDown || Input.GetKey(KeyCode.X))
		{
			anim.SetBool("isKick",true);
			AttackCheck(attackObject, transform.right * transform.localScale.x);
			
		}
		else
		{
			anim.SetBool("isKick",false);
			// Releasing the kick sets attackTimer to the full 0.5-second cooldown, so the first
			// in-range hit of a new press lands at once; while the kick is held, hits repeat after
			// every 0.5 seconds of in-range time.
			attackTimer = timeBetweenAttacks;
		}
	}
	
	void AttackCheck(Transform originObj, Vector2 direction)
	{
		hitAttack = Physics2D.Raycast(originObj.position, direction, 100, layer.value);
		Debug.DrawRay (originObj.position, new Vector3 (direction.x, direction.y, 0), Color.blue);
		if (hitAttack.collider != null)
		{
			// The ray reaches 100 units on the layer mask, but only hits within attackDistance of
			// the origin count as a kick.
			if(Vector3.Distance(originObj.position,new Vector3(hitAttack.point.x,hitAttack.point.y,transform.position.z)) <= attackDistance)
			{
				Debug.DrawRay (originObj.position, new Vector3 (direction.x, direction.y, 0), Color.green);
				Attack(hitAttack.collider.gameObject,
						new Vector3(hitAttack.point.x,hitAttack.point.y,transform.position.z),
						kickAudio);
			}
			else
			{
				Debug.DrawRay (originObj.position, new Vector3 (direction.x, direction.y, 0), Color.red);
			}
		}
	}
	
	void Attack(GameObject objToAttack, Vector3 effectPos,AudioClip clip)
	{
		attackTimer += Time.deltaTime;
		if(attackTimer >= timeBetweenAttacks)
		{
			// Reuses the player's own ParticleExplosion: moving its secondaryPos to the hit point
			// and setting canExplode makes it burst there on its next Update.
			GetComponent<ParticleExplosion>().secondaryPos = effectPos;
			GetComponent<ParticleExplosion>().canExplode = true;
			// DontRequireReceiver lets the kick hit objects that have no AttackMe handler.
			objToAttack.SendMessage("AttackMe",SendMessageOptions.DontRequireReceiver);
			audio.PlayOneShot(clip);
			attackTimer = 0.0f;
		}
	}	

	
	void hurtHero()
	{
		if(canMove)
		{
			// The knockback impulse points back toward the centre with an upward part; control
			// stays off for 0.75 seconds, so Move does not overwrite the pushed velocity.
			if(transform.position.x > 6.5f)
			{
				inputForce = 0.0f;
				body.velocity = Vector2.zero;
				body.AddForce(new Vector2(-2.0f,5.0f),ForceMode2D.Impulse);
				StartCoroutine("disableForTime");
				audio.PlayOneShot(hurtAudio);
			}
			else if(transform.position.x < -6.5f)
			{
				inputForce = 0.0f;
				body.velocity = Vector2.zero;
				body.AddForce(new Vector2(2.0f,5.0f),ForceMode2D.Impulse);
				StartCoroutine("disableForTime");
				audio.PlayOneShot(hurtAudio);
			}
		}
		
	}
	
	IEnumerator disableForTime()
	{
		anim.SetBool("isHurt",true);
		anim.SetBool("isGrounded",false);
		canMove = false;
		
		yield return new WaitForSeconds(0.75f);
		anim.SetBool("isHurt",false);
		canMove = true;
	}
	
	void groundCheckCode()
	{
			// The ground flag and the animator follow a downward ray from checkGround that counts
			// only within groundDistance; a hit also clears isJump.
			isGrounded = checkStateCode(checkGround, -Vector2.up);
			anim.SetBool("isGrounded",isGrounded);
		
		if(checkStateCode(checkGround, -Vector2.up))
		{
			isGrounded = true;
			anim.SetBool("isJump",false);
			
			anim.SetBool("isGrounded",isGrounded);
		}
	}
	
	bool checkStateCode(Transform originObj, Vector2 direction)
	{
		bool result = false;
		hit = Physics2D.Raycast(originObj.position, direction, 100, layer.value);
		Debug.DrawRay (originObj.position, new Vector3 (direction.x, direction.y, 0), Color.blue);
		if (hit.collider != null)
		{
			if(Vector3.Distance(originObj.position,new Vector3(hit.point.x,hit.point.y,transform.position.z)) <= groundDistance)
			{
				result = true;
				Debug.DrawRay (originObj.position, new Vector3 (direction.x, direction.y, 0), Color.green);
			}
			else
			{
				Debug.DrawRay (originObj.position, new Vector3 (direction.x, direction.y, 0), Color.red);
			}
		}
		else
		{
			Debug.DrawRay (originObj.position, new Vector3 (direction.x, direction.y, 0), Color.blue);
		}
		
		return result;
	}
	
	void OnTriggerStay2D(Collider2D coll)
	{
		print(coll.name);
	}
}
