using UnityEngine;

public class ExplotionAtMouseclick : MonoBehaviour {
	
	private Rigidbody[] rigidbodies;
	
	public float force;
	public float radius;
	
	// Use this for initialization
	void Start () 
	{
		// Only rigidbodies present at Start are collected; later ones are not pushed.
		rigidbodies = FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
	}
	
	void Update () 
	{
		if(Input.GetMouseButtonDown(0))
		{	
			Vector3 mousePosition = Input.mousePosition;
			// Depth 1 places the world point one unit in front of the main camera.
			mousePosition.z = 1.0f;
			Vector3 worldMousePos = Camera.main.ScreenToWorldPoint(mousePosition);

			
			foreach (Rigidbody body in rigidbodies)
			{
				body.AddExplosionForce(force, worldMousePos, radius);
			}
			
		}	
		
	}
	
}
