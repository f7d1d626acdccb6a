/*
 * Turns the accelerometer reading into a 2D direction that depends on the screen's orientation.
 * Each getAcceleration call refreshes the shared static reading and remembers the last supported
 * orientation. When the device reports an orientation that is not supported, the remembered one is
 * reused.
 */
using UnityEngine;
using System;
using System.Collections;

public class AccelerationManager : MonoBehaviour {
	static ArrayList available = new ArrayList(){DeviceOrientation.Portrait, DeviceOrientation.PortraitUpsideDown};
	
	static Vector3 vector = Vector3.zero;
	static DeviceOrientation lastOrientation = DeviceOrientation.Unknown;
	
	public static void AccelerationUpdate(){
		vector = Input.acceleration;
		
		if(lastOrientation == DeviceOrientation.Unknown){
			lastOrientation = (DeviceOrientation)available[0];
		}
	}
	
	public static Vector2 getAcceleration(){
		AccelerationUpdate();
		
		Vector2 result=Vector2.zero;
		Vector2 v = new Vector2(vector.x, vector.y);
		v = v.normalized;
		DeviceOrientation orientation = Input.deviceOrientation;

		// Unsupported orientations, FaceUp included, fall back to the remembered one; FaceUp also
		// shrinks the direction to a fifth of unit length.
		if(!available.Contains(orientation)){
			if(orientation == DeviceOrientation.FaceUp){
				v = 0.2f*v;
			}
			orientation = lastOrientation;
		}
		
		lastOrientation = orientation;
		
		if(v.magnitude > 0){
			switch(orientation){
				case DeviceOrientation.LandscapeLeft:
					result.x = -v.y;
					result.y = v.x;
				break;
				
				case DeviceOrientation.LandscapeRight:
					result.x = v.y;
					result.y = -v.x;
				break;
				
				default:
					result = v;
				break;
			}
		}else{
			// A zero reading stays zero after normalizing, so the result falls back to straight
			// down, (0, -1).
			result = Vector3.down;
		}
				
		return result;
    }
}
