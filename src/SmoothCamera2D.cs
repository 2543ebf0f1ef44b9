/*
 * Moves the camera smoothly so the target sits at the viewport centre. The camera zooms in only
 * while targetSize is below the current orthographic size, and the audio pitch slides toward 0.5
 * along with the zoom.
 */
using UnityEngine;

public class SmoothCamera2D : MonoBehaviour {
	public Transform target ;
	public float targetSize;
	public float dampTime = 0.15f;
	
	public float speed;
	Vector3 velocity = Vector3.zero;
	
	Camera cam;
	public AudioSource audio;

	

	void Start () {
		cam = GetComponent<Camera>();
		// Starting 10 above the current size keeps the zoom branch off until another script lowers
		// targetSize, as AvoidManager.doLose does with 2.
		targetSize = cam.orthographicSize+10f;
	}
	

	void Update () {
		if (target)
		{
			Vector3 point = camera.WorldToViewportPoint(target.position);
			
			// The world-space offset from the point at the view's centre, at the target's depth,
			// to the target. Adding it to the camera position centres the target.
			Vector3 delta = target.position - camera.ViewportToWorldPoint(new Vector3(0.5F, 0.5F, point.z));

			Vector3 destination = transform.position + delta;

			transform.position = Vector3.SmoothDamp(transform.position,destination, ref velocity, dampTime);
		}
		
		if(targetSize<cam.orthographicSize){
		
			// Each frame closes a fraction Time.deltaTime*speed of the remaining gap, so the zoom
			// slows as it nears targetSize.
			cam.orthographicSize = Mathf.Lerp(cam.orthographicSize,targetSize,Time.deltaTime*speed);
			audio.pitch = Mathf.Lerp(audio.pitch,0.5f,Time.deltaTime*speed);
		
		}
	}
}
