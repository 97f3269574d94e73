/*
 * Smooth eases a float toward a target with Mathf.SmoothDamp over about 0.3 seconds, and Spring
 * does the same toward a target moved by springiness and its sine. Each method keeps its damping
 * velocity in one static field, so every caller of that method shares it.
 */
using UnityEngine;

public class AlterTo : MonoBehaviour
{
    static float velocitySmooth = 0.0f;
    public static float Smooth(float from,float to)
    {
        return Mathf.SmoothDamp(from, to, ref velocitySmooth, 0.3f);
    }
    static float velocitySpring = 0.0f;
    public static float Spring(float from, float to,float springiness)
    {
        float bounce = Mathf.Sin(springiness);
        float springValue;
        if (from < to)
        {
            if (to > 0)
            {
                // Example: from 0, to 2 and springiness 0.5 give springValue 1, so the damping
                // target is about 1.48.
                springValue = to * springiness;
            }
            else // this mean "to < 0"
            {
                springValue = to * (-springiness);
            }
        }
        else // this mean " from >to"
        {
            if (to < 0)
            {
                springValue = to * springiness;
            }
            else // this mean "to > 0"
            {
                springValue = to * (-springiness);
            }
        }
        return Mathf.SmoothDamp(from, springValue + bounce, ref velocitySpring, 0.3f);
    }
}
