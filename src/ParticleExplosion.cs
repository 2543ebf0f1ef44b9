/*
 * Emits a burst of partNum sprite particles when canExplode is set, either by another script such
 * as PlayerMovement or every exploTimer seconds while isEffect is on. Each particle gets a random
 * sprite, color, rotation, speed, fade rate and scale from the configured lists and ranges. It is
 * placed at secondaryPos, which follows secTrans when one is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleExplosion : MonoBehaviour 
{
	public GameObject pixPref;
	public GameObject parent;
	public float exploTimer;
	public bool canExplode;
	public bool isEffect;
	public bool destroyWhenDone;
	public int partNum;
	public List<Sprite> spriteList = new List<Sprite>();	
	public List<Color> colorList = new List<Color>();
	public Vector2 rotation;
	public Vector2 speedAmounts;
	public Vector2 scaleAmounts;
	public Vector2 colorAmounts;
	public Transform secTrans;
	public Vector3 secondaryPos;
	public float scaleFactor;
	
	private float chrono;	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isEffect)
		{
			chrono += Time.deltaTime;
			if(chrono >= exploTimer)
			{
				chrono = 0.0f;
				canExplode = true;
			}
		}
		if(canExplode)
		{
			for(int i = 0; i < partNum; i++)
			{
				GameObject pix;
				pix = (GameObject)Instantiate(pixPref,transform.position,transform.rotation);
				ParticlePixel px = pix.GetComponent<ParticlePixel>();
				px.secondaryPos = secondaryPos;
				if(secTrans != null)
				{
					secondaryPos = secTrans.position;
				}
				
				px.secondaryPos = secondaryPos;
				// spriteList and colorList must be non-empty; the integer Range excludes Count, so
				// any element can be picked.
				px.sprite = spriteList[Random.Range(0,spriteList.Count)];
				
				pix.GetComponent<SpriteRenderer>().color = colorList[Random.Range(0,colorList.Count)];
				px.rotation = Random.Range(rotation.x,rotation.y);
				px.moveSpeed = Random.Range(speedAmounts.x,speedAmounts.y);
				px.colorSpeed = Random.Range(colorAmounts.x,colorAmounts.y);
				// Both scale bounds are multiplied by scaleFactor before the random pick.
				px.scale = Random.Range(scaleAmounts.x * scaleFactor,scaleAmounts.y * scaleFactor);
				px.transform.localScale = new Vector3(px.scale,px.scale,px.scale);
				px.transform.eulerAngles = new Vector3(0.0f,0.0f,px.transform.eulerAngles.z + px.rotation);

				if(parent)
				{
					px.transform.parent = parent.transform;
				}
			}
			canExplode = false;
			
			// destroyWhenDone removes the emitter right after its first burst.
			if(destroyWhenDone)
			{
				Destroy(gameObject);
			}
		}
	}
}
