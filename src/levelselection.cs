/*
 * Holds a shared static number that LevelManager's Start sets.
 */
using UnityEngine;

public class levelselection : MonoBehaviour {

	public static int num;

}
