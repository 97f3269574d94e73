using UnityEngine;

public class Shake : MonoBehaviour {
	
	IRageSpline rageSpline;
	
	// The shape's own points, around which it shakes.
	Vector3[] origin;
	
	public Vector2 shakeSize;
	
	// Use this for initialization
	
	void Awake () {
		rageSpline = GetComponent(typeof(RageSpline)) as IRageSpline;
	}
	
	void Start () {
		origin = new Vector3[rageSpline.GetPointCount()];
		for(int i = 0; i < origin.Length; i++)
		{
			origin[i] = rageSpline.GetPosition(i);
		}
	}
	
	// Update is called once per frame
	void Update () {
		for(int i = 0; i < rageSpline.GetPointCount(); i++)
		{
			// Each axis gets an offset within half of shakeSize either way, e.g. shakeSize.x of 2
			// gives -1 to 1.
			Vector3 offset = 
				new Vector3(
					Random.Range(-0.5f * shakeSize.x, 0.5f * shakeSize.x),
					Random.Range(-0.5f * shakeSize.y, 0.5f * shakeSize.y));
			rageSpline.SetPoint(i,origin[i] + offset);
		}
		// Moved points only show once the mesh is rebuilt.
		rageSpline.RefreshMesh(true,true,true);
	}
}
