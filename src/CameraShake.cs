/*
 * Makes the camera under Hips sway slowly, in an endless loop, between two rotations offset from
 * its starting angles, and slows the Idle_01 animation to 0.175 speed.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{
	private Transform cam;
	private float rotY;
	private float rotX;
	private float rotZ;
	 
	void Start() {		
		animation["Idle_01"].speed = 0.175f;
		cam = transform.FindChild("Hips/Main Camera");		
		// The base angles are read once, so each target is an offset from the start and the
		// offsets do not build up.
		rotX = cam.rotation.eulerAngles.x;
		rotY = cam.rotation.eulerAngles.y;
		rotZ = cam.rotation.eulerAngles.z;
		
		StartCoroutine(Shake());
	}
	
	IEnumerator Shake()
	{
		while(true)
		{
			Quaternion wantedRotation = Quaternion.Euler(new Vector3(rotX, rotY + 3.5f, rotZ + 5f));
			
			while(true)
			{
				// RotateTowards moves at most 0.5 degrees per second, so each swing of a few
				// degrees takes many seconds; the inner loop ends once the target is reached.
				cam.rotation = Quaternion.RotateTowards(cam.rotation, wantedRotation, Time.deltaTime * 0.5f);
				
				if (cam.rotation == wantedRotation)
					break;
				
				yield return true;
			}
			
			wantedRotation = Quaternion.Euler(new Vector3(rotX, rotY - 1.5f, rotZ - 4f));

			while(true)
			{
				cam.rotation = Quaternion.RotateTowards(cam.rotation, wantedRotation, Time.deltaTime * 0.5f);
				
				if (cam.rotation == wantedRotation)
					break;
				
				yield return true;
			}
			
			yield return true;
		}
	}
}
