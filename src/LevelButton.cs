/*
 * Button click hook that asks lvlMgr to start the level numbered levelNum.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour 
{
	public int levelNum;
	public MainLevelManager lvlMgr;
	
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	public void setLevel()
	{
		lvlMgr.startLevel(levelNum);
	}
}
