/*
 * Runs a group of bone pickups that respawns ahead of the camera, lands on whatever the downward
 * ray hits, and is scored once it falls behind the camera. Shuffle resets the bones and bonus
 * flags, lays the bones out in one of five formations and lifts the group. Update lands the group,
 * and when it is 40 units behind the camera it counts the bones flagged countThisBone and passes
 * that count and both bonus flags to Scores.AddTotalScore. CheckBonus records the bonuses at most
 * once per Shuffle.
 */
using UnityEngine;

public class Prizes : MonoBehaviour
{
    public Vector3[] formationA;
    public Vector3[] formationB;
    public Vector3[] formationC;
    public Vector3[] formationD;
    public Vector3[] formationE;
    /// <summary>
    /// Any value other than -99 replaces the random roll in Shuffle. For example, 5 always selects
    /// formationC.
    /// </summary>
    public float	editing = -99;
    public Scores scores;
    public Transform mainCam;
    public Transform[] bones;
    public Bone[] boneComps;
    public bool landed;
    public bool gathered;
    public bool alreadyCheckBonus;
    public Char charr;
    public bool speedBonus;
    public bool kickBonus;
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.P))
        {
            Shuffle();
           
        }
        if (!landed)
        {
            RaycastHit hit;
            if (Physics.Raycast(transform.position, -Vector3.up, out hit))
            {
                // Unlike Obstacle, any collider counts as ground. Landing clears gathered so this
                // pass can be scored.
                landed = true;
                gathered = false;
                transform.position = new Vector3(transform.position.x, transform.position.y - hit.distance, 0);
            }
        }
        else
            if (landed && !gathered)
            {
                if (transform.position.x < mainCam.position.x - 40)
                {
                    gathered = true;
                    int countAllBone = 0;
                    foreach (Bone bone in boneComps)
                    {
                        if (bone.countThisBone)
                            countAllBone++;
                    }
                    // The coroutine is started on the Scores component, so its lifetime follows
                    // that object.
                    scores.StartCoroutine(scores.AddTotalScore(countAllBone, speedBonus, kickBonus));
                }

            }
    
    }
    public void Shuffle()
    {
        alreadyCheckBonus = speedBonus = kickBonus =  false;
        foreach(Transform tt in bones)
        {
            tt.gameObject.SetActive(true);
        }
        foreach(Bone bone in boneComps)
        {
            bone.countThisBone = false;
        }
        transform.position = new Vector3(mainCam.position.x + 80, mainCam.position.y + 80, 0);
        landed = false;
        float rand = Random.Range(0f, 10f);
        if (editing != -99)
            rand = editing;

        // The roll in [0, 10) is split into five bands of width 2. Formations are indexed by bone,
        // so each array needs at least bones.Length entries.
        if (rand > 0 && rand < 2)
        {
            for(int ii=0;ii<bones.Length;ii++)
            {
                bones[ii].localPosition = formationA[ii];
            }
        }
        else if (rand > 2 && rand < 4)
        {
            for (int ii = 0; ii < bones.Length; ii++)
            {
                bones[ii].localPosition = formationB[ii];
            }
        }
        else if (rand > 4 && rand < 6)
        {
            for (int ii = 0; ii < bones.Length; ii++)
            {
                bones[ii].localPosition = formationC[ii];
            }
        }
        else if (rand > 6 && rand < 8)
        {
            for (int ii = 0; ii < bones.Length; ii++)
            {
                bones[ii].localPosition = formationD[ii];
            }
        }
        else if (rand > 8 && rand < 10)
        {
            for (int ii = 0; ii < bones.Length; ii++)
            {
                bones[ii].localPosition = formationE[ii];
            }
        }

    }
    public void CheckBonus()
    {
        if (!alreadyCheckBonus)
        {
            // This flag is cleared only by Shuffle. Velocity above 60 earns the speed bonus, and
            // being in the air while ducking earns the kick bonus.
            alreadyCheckBonus = true;
            if (charr.velocity > 60)
                speedBonus = true;
            if (charr.inTheAirStarted && charr.isDucking)
                kickBonus = true;
        }
    }
}
