/*
 * Spawns falling boxes and raises the difficulty over time, reading the game and tutorial flags
 * from the AvoidManager on the same object. While play runs, it first shortens the spawn interval.
 * Once the interval reaches 0.6 seconds, it resets to 1 second and switches to lowering limitLine
 * in 15-second steps.
 */
using UnityEngine;

public class ObstacleMaker : MonoBehaviour 
{
	public float timeBetween;
	public float diffTime;
	public GameObject smallBox;
	public GameObject bigBox;
	public GameObject smallTuto;
	public GameObject bigTuto;
	
	private float chrono;
	private float difChrono;
	
	public AvoidManager manager;
	public Transform limitLine;
	public float limitTarget;
	private bool isLine;
	
	// Use this for initialization
	void Start () 
	{
		limitTarget = limitLine.position.y;
		manager = GetComponent<AvoidManager>();

		if(manager.isGame)
		{
			GameObject tuto;
			tuto = (GameObject)Instantiate(smallTuto,new Vector3(0.0f,11.0f,0.0f),Quaternion.identity);
			tuto.GetComponent<BoxScript>().manager  = this;
		}		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(manager.isGame && !manager.isTuto && !manager.isSecTuto)
		{
			if(!isLine)
			{
				decreaseTime();	
			}
			else
			{
				diffTime = 15.0f;
				decreaseLimit();
			}
		
			
			chrono += Time.deltaTime;
			
			if(chrono >= timeBetween)
			{
				createBox();		
				chrono = 0.0f;
			}
		}
		
		tutorial();
	}
	
	void decreaseLimit()
	{
		difChrono += Time.deltaTime;

		if(difChrono >= diffTime)
		{
			// While the target is above 6.5, each step lowers it by 0.5 and resets difChrono.
			// After that it is pinned at 6.0 without a reset, so the block below then cuts
			// timeBetween by 0.2 per step down to a floor of 0.75.
			if(limitTarget > 6.5f)
			{
				limitTarget -= 0.5f;
				difChrono = 0.0f;
			}
			else
			{
				limitTarget = 6.0f;
			}
		}
		
		if(timeBetween > 0.75f)
		{
			if(difChrono >= diffTime)
			{
				timeBetween -= 0.2f;
				difChrono = 0.0f;
			}
		}
		else
		{
			timeBetween = 0.75f;
		}
		checkLimitLine();
	}
	
	void checkLimitLine()
	{
		if(limitTarget < limitLine.position.y)
		{
			// Slerp eases the line down toward a lower target; a target at or above the line is
			// applied at once.
			limitLine.position = Vector3.Slerp(limitLine.position,
			                                     new Vector3(limitLine.position.x,limitTarget,limitLine.position.z),
			                                     Time.deltaTime * 5);
		}
		else
		{
			limitLine.position = new Vector3(limitLine.position.x,limitTarget,limitLine.position.z);
		}
	}
	void decreaseTime()
	{
		if(timeBetween > 0.6f)
		{
			difChrono += Time.deltaTime;
			if(difChrono >= diffTime)
			{
				timeBetween -= 0.2f;
				difChrono = 0.0f;
			}
		}
		else
		{
			isLine = true;
			timeBetween = 1.0f;
		}
	}
	
	void tutorial()
	{
		// After the first tutorial box scores, the big-box tutorial is spawned. At score 2 the
		// score resets and the in-game UI and touch controls appear.
		if(manager.isTuto && manager.score == 1)
		{
			GameObject tuto;
			tuto = (GameObject)Instantiate(bigTuto,new Vector3(0.0f,11.0f,0.0f),Quaternion.identity);
			tuto.GetComponent<BoxScript>().manager  = this;
			manager.isTuto = false;
		}
		if(manager.score >= 2 && manager.isSecTuto)
		{
			manager.isSecTuto = false;
			manager.score = 0;
			manager.inGameUI.SetActive(true);
			manager.touchControl.SetActive(true);	
		}
	}
	
	void createBox()
	{
		Vector3 spawnPos = new Vector3(Random.Range(-5,5),11.0f,0.0f);

		// Integer Range excludes the top, so rnd is 0 to 4 and a big box comes one time in five;
		// spawn x is an integer from -5 to 4.
		int rnd = Random.Range(0,5);
		
		GameObject toGenerate;
		if(rnd > 0)
		{
			toGenerate = (GameObject)Instantiate(smallBox,spawnPos,Quaternion.identity);
		}
		else
		{
			toGenerate = (GameObject)Instantiate(bigBox,spawnPos,Quaternion.identity);
		}
		toGenerate.transform.parent = transform;
		toGenerate.GetComponent<BoxScript>().manager = this;
	}
}
