// Stand-in for Realistic Car Controller's car controller (a third-party asset): only the two flags that LevelManager sets.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour {

	public bool steeringWheelControl;
	public bool useAccelerometerForSteer;

}
