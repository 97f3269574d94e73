/*
 * Keeps one obstacle ahead of the camera. Shuffle moves it 80 units right of and above the camera
 * and picks a low or high mesh, and Update then drops it to the ground with a downward raycast.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public Transform mainCam;
    public bool landed;
    public GameObject lowMesh;
    public GameObject highMesh;
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.O))
        {
            Shuffle();
        }
        RaycastHit hit;
        if (!landed)
        {
            // Only an object named landscape counts as ground. Hitting anything else respawns the
            // obstacle, and hitting nothing leaves it unlanded so it tries again next frame.
            if (Physics.Raycast(transform.position, -Vector3.up, out hit))
            {
                if (hit.collider.gameObject.name == "landscape")
                {
                    landed = true;
                    transform.position = new Vector3(transform.position.x, transform.position.y - hit.distance, 0);
                }
                else
                {
                    Shuffle();
                }
            }
        }
    }
    public void Shuffle()
    {
        transform.position = new Vector3(mainCam.position.x + 80, mainCam.position.y + 80, 0);
        landed = false;
        // Splitting -10 to 10 at zero gives each mesh about even odds.
        if (Random.Range(-10f, 10f) > 0)
        {
            lowMesh.SetActive(true);
            highMesh.SetActive(false);
        }
        else
        {
            lowMesh.SetActive(false );
            highMesh.SetActive(true);
        }
    }
}
