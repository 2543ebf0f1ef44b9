/*
 * Moves an object back and forth along direction at speed, tracking the distance travelled in
 * position. It takes one backward step first, turns forward once position reaches zero, and turns
 * back at targetDistance.
 */
using UnityEngine;

public class ComeAndGo : MonoBehaviour
{
	public float speed;
	public Vector3 direction;
	public float targetDistance;
	private float position;
	private bool goUp;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(goUp)
		{
			position += speed * Time.deltaTime;
			transform.Translate(direction * speed * Time.deltaTime);
			if(position >= targetDistance)
			{
				goUp = false;
			}
		}
		else
		{
			position -= speed * Time.deltaTime;
			transform.Translate(-direction * speed * Time.deltaTime);
			if(position <= 0.0f)
			{
				goUp = true;
			}
		}
	}
}
