/*
 * Sets isComplete two seconds after a Player-tagged collider enters this trigger; LogicController
 * polls that flag every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionComplete : MonoBehaviour {

	public bool isComplete;

	void OnTriggerEnter(Collider other){
		if (other.tag.Equals ("Player")) {
			StartCoroutine (complete ());
		}
	}

	IEnumerator complete(){
		yield return new WaitForSeconds (2);
		isComplete = true;
	}
	
}
