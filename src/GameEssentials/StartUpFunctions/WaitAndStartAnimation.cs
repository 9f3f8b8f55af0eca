using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaitAndStartAnimation : MonoBehaviour {

	[SerializeField]
	private float waitTime; //time to wait before attempting to start the animation

	private Animation anim; //animation component

	private IEnumerator coroutine;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animation> ();
		// The animation plays at once, then again every waitTime seconds until the GameObject is
		// deactivated or destroyed.
		coroutine = StartAnimation ();
		StartCoroutine (coroutine);
	}
		
	/// <summary>
	/// Starts the animation looping as we need.
	/// </summary>
	/// <returns>The animation.</returns>
	IEnumerator StartAnimation(){
		//while the coroutine keeps looping
		while(true){
			//play the animation
			anim.Play ();
			//wait for time
			yield return new WaitForSeconds (waitTime);
		}
	}
}
