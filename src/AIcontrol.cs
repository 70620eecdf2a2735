/*
 * Logs a message whenever a collider tagged car enters this object's trigger.
 */
using UnityEngine;

public class AIcontrol : MonoBehaviour {

	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "car") {
			print("Move--- Away");
		}
	}
}
