/*
 * Shows the failed dialog and hides the car canvas on gameover.
 */
using UnityEngine;

public class missioncomplete : MonoBehaviour {

	public GameObject completedialogs, faileddialogs, rcccanvas;

	public void gameover(){
		faileddialogs.SetActive(true);
		rcccanvas.SetActive(false);
	}

}
