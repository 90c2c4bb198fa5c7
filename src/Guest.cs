/*
 * Marks one guest seat as occupied so later golems skip it.
 */
using UnityEngine;

public class Guest : MonoBehaviour {

	[HideInInspector()]
	public bool taken;
}
