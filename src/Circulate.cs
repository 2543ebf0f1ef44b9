/*
 * Swings an object's z rotation by speed degrees per second between zero and targetRotation. At
 * the top it reverses when willFilp is set; otherwise it snaps back to zero and rises again.
 */
using UnityEngine;

public class Circulate : MonoBehaviour
{
	public float speed;
	public float targetRotation;
	public bool willFilp;
	
	private Vector3 euler;
	private bool goUp;
	// Use this for initialization
	void Start () 
	{
		euler = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(goUp)
		{
			if(euler.z >= targetRotation)
			{
				if(willFilp)
				{
					goUp = false;
				}
				else
				{
					euler.z = 0.0f;
				}
			}
			euler.z += speed * Time.deltaTime;
		}
		else
		{
			if(euler.z <= 0.0f)
			{
				goUp = true;
			}
			euler.z -= speed * Time.deltaTime;
		}
		
		transform.eulerAngles = euler;
	}
}
