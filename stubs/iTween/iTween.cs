// Plain stand-in for iTween (a Unity tweening library): PutOnPath only.
using UnityEngine;

public class iTween
{
    // Puts the object at that fraction (0 to 1) of a smooth curve through the path points: a
    // Catmull-Rom curve whose ends are extended by mirroring the neighbouring point.
    public static void PutOnPath(GameObject target, Transform[] path, float percent)
    {
        int n = path.Length;
        var points = new Vector3[n + 2];
        for (int i = 0; i < n; i++) points[i + 1] = path[i].position;
        points[0] = points[1] + (points[1] - points[n > 1 ? 2 : 1]);
        points[n + 1] = points[n] + (points[n] - points[n > 1 ? n - 1 : n]);

        float t = percent < 0f ? 0f : percent > 1f ? 1f : percent;
        int segments = n > 1 ? n - 1 : 1;
        int s = t >= 1f ? segments - 1 : (int)(t * segments);
        float u = t * segments - s;

        Vector3 a = points[s], b = points[s + 1], c = points[s + 2 > n + 1 ? n + 1 : s + 2], d = points[s + 3 > n + 1 ? n + 1 : s + 3];
        target.transform.position = 0.5f * (2f * b + (c - a) * u + (2f * a - 5f * b + 4f * c - d) * (u * u) + (3f * b - a - 3f * c + d) * (u * u * u));
    }
}
