using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the game's camera and sends each touch to the collider under it: OnTouchDown when it
/// begins, OnTouchStay while it moves or rests, OnTouchUp when it ends, OnTouchExit when it is
/// cancelled or slides off an object that was held.
/// </summary>
public class TouchDispatcher : MonoBehaviour {

	List<GameObject> held = new List<GameObject>();

	// Update is called once per frame
	void Update () {
		List<GameObject> nowHeld = new List<GameObject>();
		List<GameObject> released = new List<GameObject>();
		for(int i = 0; i<Input.touchCount; i++){
			Touch touch = Input.GetTouch(i);
			Collider2D hit = Physics2D.OverlapPoint(camera.ScreenToWorldPoint(touch.position));
			if(hit==null){
				continue;
			}
			GameObject obj = hit.gameObject;
			if(touch.phase==TouchPhase.Began){
				obj.SendMessage("OnTouchDown",SendMessageOptions.DontRequireReceiver);
				nowHeld.Add(obj);
			}else if(touch.phase==TouchPhase.Ended){
				obj.SendMessage("OnTouchUp",SendMessageOptions.DontRequireReceiver);
				released.Add(obj);
			}else if(touch.phase==TouchPhase.Canceled){
				obj.SendMessage("OnTouchExit",SendMessageOptions.DontRequireReceiver);
				released.Add(obj);
			}else{
				obj.SendMessage("OnTouchStay",SendMessageOptions.DontRequireReceiver);
				nowHeld.Add(obj);
			}
		}
		// A held object that no touch holds now, and that was not released on, was slid off.
		foreach(GameObject obj in held){
			if(obj!=null&&!nowHeld.Contains(obj)&&!released.Contains(obj)){
				obj.SendMessage("OnTouchExit",SendMessageOptions.DontRequireReceiver);
			}
		}
		held = nowHeld;
	}
}
