/*
 * Runs a day and night cycle lasting totalTime seconds. Update calls ChangeTime each time
 * Time.time passes nextChange, and each call gives the sky a new TweenColor for the next phase and
 * schedules the next change, cycling Day, Dusk, Night, Dawn. Entering Night starts the stars and
 * moon, and entering Day starts the sun and hides the stars. StarOn also switches whether clouds
 * renew.
 */
using UnityEngine;
using System.Collections;

public class Timer : MonoBehaviour
{
    public Color colDawn;
    public Color colDay;
    public Color colDusk;
    public Color colNight;
    public Hour hour = Hour.Day;
    public int totalTime = 90;
    public float nextChange;
    public TweenColor twColSky;
    public UISprite skyBG;
    public TweenPosition twPosSun;
    public GameObject sun;
    public TweenPosition twPosMoon;
    public GameObject moon;
    public TweenScale[] stars;
    public GameObject[] starsGO;
    public SpriteProps[] clouds;
    void Start()
    {
        // The first change comes after one second of game time and fades colDay to colDusk,
        // because hour starts at Day.
        nextChange = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time > nextChange)
        {
            ChangeTime();
        }
    }
    private void ChangeTime()
    {
        if (twColSky != null)
            Destroy(twColSky);
        twColSky = skyBG.gameObject.AddComponent("TweenColor") as TweenColor;
        if (hour == Hour.Day)
        {
            // The phase shares add up to the whole cycle: 0.4, 0.1, 0.4 and 0.1 of totalTime,
            // which is 36, 9, 36 and 9 seconds for 90.
            nextChange = Time.time + totalTime * 0.4f;
            hour = Hour.Dusk;
            twColSky.from = colDay;
            twColSky.to = colDusk;
            twColSky.duration = totalTime * 0.4f;
        }
        else if (hour == Hour.Dusk)
        {
            nextChange = Time.time + totalTime * 0.1f;
            hour = Hour.Night;
            twColSky.from = colDusk;
            twColSky.to = colNight;
            twColSky.duration = totalTime * 0.1f;
            StartCoroutine(StarOn(true));

            if (twPosMoon != null)
                Destroy(twPosMoon);
            twPosMoon = moon.AddComponent("TweenPosition") as TweenPosition;
            // The moon moves from just off the right edge at low height to just off the left edge
            // higher up, over half the cycle.
            twPosMoon.from = new Vector3(Screen.width * 0.5f + moon.transform.localScale.x,
                                            Screen.height * 0.1f, 0);
            twPosMoon.to = new Vector3(Screen.width * -0.5f - moon.transform.localScale.x,
                                        Screen.height * 0.5f, 0);
            twPosMoon.duration = totalTime * 0.5f;
        }
        else if (hour == Hour.Night)
        {
            nextChange = Time.time + totalTime * 0.4f;
            hour = Hour.Dawn;
            twColSky.from = colNight;
            twColSky.to = colDawn;
            twColSky.duration = totalTime * 0.4f;
        }
        else if (hour == Hour.Dawn)
        {
            nextChange = Time.time + totalTime * 0.1f;
            hour = Hour.Day;
            twColSky.from = colDawn;
            twColSky.to = colDay;
            twColSky.duration = totalTime * 0.1f;
            StartCoroutine(StarOn(false));

            if (twPosSun != null)
                Destroy(twPosSun);
            twPosSun = sun.AddComponent("TweenPosition") as TweenPosition;
            // The sun takes the mirror path, from high on the right to low on the left.
            twPosSun.from = new Vector3(Screen.width * 0.5f + sun.transform.localScale.x,
                                        Screen.height * 0.5f, 0);
            twPosSun.to = new Vector3(Screen.width * -0.5f - sun.transform.localScale.x,
                                        Screen.height * 0.1f, 0);
            twPosSun.duration = totalTime * 0.5f;
        }
    }
    public IEnumerator StarOn(bool on)
    {
        // starsGO is indexed alongside stars, so it needs at least as many entries. Each star's
        // tween is replaced, 0.3 seconds apart.
        for (int ii = 0; ii < stars.Length; ii++)
        {
            if (stars[ii] != null)
                Destroy(stars[ii]);
            stars[ii] = starsGO[ii].AddComponent("TweenScale") as TweenScale;
            if (on)
            {
                float randScale = Random.Range(0.5f, 0.7f);
                starsGO[ii].SetActive(true);
                stars[ii].from = Vector3.zero;
                stars[ii].to = new Vector3(randScale, randScale, 1);
                stars[ii].method = UITweener.Method.BounceIn;
                starsGO[ii].animation.Play();
            }
            else if (!on)
            {
                stars[ii].to = Vector3.zero;
                stars[ii].from = new Vector3(0.7f, 0.7f, 1);
                stars[ii].method = UITweener.Method.BounceOut;
                starsGO[ii].animation.Stop();
            }
            // The cloud switch repeats for every star. Turning stars on stops clouds from
            // renewing, so each cloud hides when it next leaves the screen, and turning them off
            // reactivates the clouds and lets them respawn.
            if (on)
            {
                foreach (SpriteProps sp in clouds)
                {
                    sp.canReNew = false;
                }
            }
            if (!on)
            {
                foreach (SpriteProps sp in clouds)
                {
                    sp.gameObject.SetActive(true);
                    sp.canReNew = true;
                }
            }
            yield return new WaitForSeconds(0.3f);
        }
        // One more second passes after the last star starts shrinking before all star objects are
        // hidden.
        if (!on)
        {
            yield return new WaitForSeconds(1);
            foreach (GameObject go in starsGO)
            {
                go.SetActive(false);
            }
        }

    }
}
