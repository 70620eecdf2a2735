/*
 * Plays the lie-down animation on start, then after seven seconds cross-fades to a resting clip
 * that is set to loop.
 */
using UnityEngine;
using System.Collections;

public class MoveCamel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<Animation>().CrossFade("Lie Down");
		StartCoroutine (playAnimtionIdle ());
	}

	IEnumerator playAnimtionIdle(){
		yield return new WaitForSeconds(7.0f);
		GetComponent<Animation>().CrossFade("Rest Lying");
		yield return new WaitForSeconds(0.1f);
		// Looping keeps the rest clip playing instead of stopping after one pass.
		GetComponent<Animation>()["Rest Lying"].wrapMode = WrapMode.Loop;
	}

}
