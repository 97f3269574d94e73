/*
 * Gives its rigidbody a random start velocity in the x-y plane and spin about z, each centred on
 * zero; a range of 10 gives each velocity component between -5 and 5.
 */
using UnityEngine;

public class Drifter : MonoBehaviour {
	
	public float initVelocityRange = 10;
	public float initAngularVelocityRange = 5;
	
	// Use this for initialization
	void Start () {
		rigidbody.velocity =  new Vector3(Random.Range(-initVelocityRange * 0.5f, initVelocityRange * 0.5f),Random.Range(-initVelocityRange * 0.5f, initVelocityRange * 0.5f),0);
		rigidbody.angularVelocity = new Vector3(0,0,Random.Range(-initAngularVelocityRange * 0.5f, initAngularVelocityRange * 0.5f));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
