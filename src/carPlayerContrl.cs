/*
 * Holds the refuel button object that the host passes in while building the scene.
 */
using UnityEngine;

public class carPlayerContrl : MonoBehaviour {

	public GameObject showGasButton;
}
