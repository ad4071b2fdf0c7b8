/*
 * Static gameplay helpers: an angle remap, a two-circle intersection and a coroutine that reports
 * whether a web request succeeded.
 */
using System.Collections;
using UnityEngine;

public static class GamePlayProcess
{
    public static float CaculateAngle(float angle)
    {
        //Calculate angle to make arrow smooth view
        float ratioAngle = 0;
        if (angle > 0)
        {
            // E.g. PI/4 gives 3PI/4, -PI/4 gives -3PI/4, and 0 falls through to -PI.
            ratioAngle = Mathf.PI - angle;
        }
        else
        {
            ratioAngle = -(Mathf.PI + angle);
        }

        return ratioAngle;
    }

    public static Vector2 FindCircleIntersection(float x0, float y0, float r0, float x1, float y1, float r1,
        bool isDirRight)
    {
        float dx, dy, a, b, c;
        dx = x1 - x0;
        dy = y1 - y0;
        float d = Mathf.Sqrt(dx * dx + dy * dy);
        // a is the distance from centre 0 to the chord midpoint. E.g. centres (0,0) and (8,0),
        // radii 5: a=4, height=3, giving (4,-3) right or (4,3) left.
        a = (r0 * r0 - r1 * r1 + d * d) / (2 * d);
        float x2, y2, height;
        x2 = x0 + (dx * a) / d;
        y2 = y0 + (dy * a) / d;
        if (r0 * r0 > a * a)
        {
            height = Mathf.Sqrt(r0 * r0 - a * a);
        }
        else
        {
            // Circles that don't meet yield the point on the centre line.
            height = 0;
        }

        b = -dy * (height / d);
        c = dx * (height / d);
        if (isDirRight)
        {
            return new Vector2(x2 - b, y2 - c);
        }
        else
        {
            return new Vector2(x2 + b, y2 + c);
        }
    }

    public static IEnumerator CheckInternetConnection(System.Action<bool> action)
    {
        WWW www = new WWW("http://google.com");
        // Run via StartCoroutine; the callback fires after the request ends.
        yield return www;
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
        www.Dispose();
    }
}
