/*
 * Holds one particle spawned by ParticleExplosion. On Start it applies the assigned sprite and
 * rotation and moves to secondaryPos. Each frame it then moves along its local up at moveSpeed and
 * lowers alpha by colorSpeed per second, destroying itself once alpha reaches zero.
 */
using UnityEngine;

public class ParticlePixel : MonoBehaviour
{
	[HideInInspector]
	public Color color;
	[HideInInspector]
	public Sprite sprite;
	[HideInInspector]
	public float moveSpeed;
	[HideInInspector]
	public float colorSpeed;
	[HideInInspector]
	public float scale;
	[HideInInspector]
	public float rotation;
	[HideInInspector]
	public Vector3 secondaryPos;
	
	[HideInInspector]
	private SpriteRenderer sp;
	// Use this for initialization
	void Start () 
	{
		sp = GetComponent<SpriteRenderer>();
		color = sp.color;
		
		sp.sprite = sprite;
		transform.eulerAngles = new Vector3(0.0f,0.0f,rotation);
		transform.position = secondaryPos;
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.Translate(Vector3.up * Time.deltaTime * moveSpeed);
		color.a -= colorSpeed * Time.deltaTime;
		sp.color = color;
		
		if(color.a <= 0.0f)
		{
			Destroy(gameObject);
		}
	}
}
