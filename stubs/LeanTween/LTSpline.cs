// Stand-in for LeanTween: LTSpline (a Catmull-Rom spline; the first and last points are control points, walked by arc length).
using UnityEngine;

public class LTSpline
{
	const int Steps = 20;
	public Vector3[] pts;
	public float distance;
	readonly float[] lengths;

	public LTSpline(params Vector3[] pts)
	{
		this.pts = (Vector3[])pts.Clone();
		int n = (pts.Length - 3) * Steps;
		lengths = new float[n + 1];
		Vector3 last = At(0f);
		for (int k = 1; k <= n; k++)
		{
			Vector3 p = At(k / (float)Steps);
			lengths[k] = lengths[k - 1] + Vector3.Distance(last, p);
			last = p;
		}
		distance = lengths[n];
	}

	public Vector3 point(float ratio)
	{
		float d = Mathf.Clamp01(ratio) * distance;
		int k = 1;
		while (k < lengths.Length - 1 && lengths[k] < d)
		{
			k++;
		}
		float seg = lengths[k] - lengths[k - 1];
		float f = seg > 0f ? (d - lengths[k - 1]) / seg : 0f;
		return At((k - 1 + f) / Steps);
	}

	// u runs from 0 (pts[1]) to pts.Length - 3 (pts[pts.Length - 2]).
	Vector3 At(float u)
	{
		int i = Mathf.Min((int)u, pts.Length - 4);
		float t = u - i, t2 = t * t, t3 = t2 * t;
		Vector3 p0 = pts[i], p1 = pts[i + 1], p2 = pts[i + 2], p3 = pts[i + 3];
		return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
	}
}
