// Stand-in for the point-cloud gesture recogniser: not the original library. It gathers the
// screen points of one stroke, matches them against its templates as point clouds (resample,
// scale, translate, least total distance) and, when the best is close enough, sends
// OnCustomGesture(PointCloudGesture) to its own object. A click or a scribble sends nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PointCloudGestureTemplate : UnityEngine.Object
{
	public Vector2[] points;
}

public class PointCloudGesture
{
	public PointCloudGestureTemplate RecognizedTemplate;
}

public class PointCloudRecognizer : MonoBehaviour
{
	const int Samples = 32;
	public float MaxDistance = 1f;
	public List<PointCloudGestureTemplate> Templates = new List<PointCloudGestureTemplate>();
	readonly List<Vector2> stroke = new List<Vector2>();

	void Update()
	{
		if (Input.GetMouseButton(0))
		{
			Vector2 p = Input.mousePosition;
			if (stroke.Count == 0 || p.x != stroke[stroke.Count - 1].x || p.y != stroke[stroke.Count - 1].y) stroke.Add(p);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			PointCloudGestureTemplate best = Recognize(stroke);
			stroke.Clear();
			if (best != null) gameObject.SendMessage("OnCustomGesture", new PointCloudGesture { RecognizedTemplate = best });
		}
	}

	public PointCloudGestureTemplate Recognize(List<Vector2> points)
	{
		if (points.Count < 2) return null;
		Vector2[] candidate = Normalize(points);
		PointCloudGestureTemplate best = null;
		float bestDistance = MaxDistance;
		foreach (PointCloudGestureTemplate t in Templates)
		{
			float d = CloudDistance(candidate, Normalize(t.points));
			if (d < bestDistance) { bestDistance = d; best = t; }
		}
		return best;
	}

	/// <summary>Resampled to evenly spaced points, scaled to a unit box, centred on the origin.</summary>
	static Vector2[] Normalize(IList<Vector2> points)
	{
		float length = 0;
		for (int i = 1; i < points.Count; i++) length += Vector3.Distance(points[i - 1], points[i]);
		Vector2[] result = new Vector2[Samples];
		int segment = 1;
		float walked = 0;
		for (int s = 0; s < Samples; s++)
		{
			float target = length * s / (Samples - 1);
			float d = Vector3.Distance(points[segment - 1], points[segment]);
			while (walked + d < target && segment < points.Count - 1) { walked += d; segment++; d = Vector3.Distance(points[segment - 1], points[segment]); }
			result[s] = Vector3.Lerp(points[segment - 1], points[segment], d > 0 ? (target - walked) / d : 0);
		}
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue, cx = 0, cy = 0;
		foreach (Vector2 p in result) { minX = Math.Min(minX, p.x); maxX = Math.Max(maxX, p.x); minY = Math.Min(minY, p.y); maxY = Math.Max(maxY, p.y); }
		float size = Math.Max(Math.Max(maxX - minX, maxY - minY), 1e-6f);
		for (int i = 0; i < Samples; i++) { result[i] = new Vector2(result[i].x / size, result[i].y / size); cx += result[i].x / Samples; cy += result[i].y / Samples; }
		for (int i = 0; i < Samples; i++) result[i] = new Vector2(result[i].x - cx, result[i].y - cy);
		return result;
	}

	/// <summary>Greedy matching from several starts, each in both directions; the least weighted sum.</summary>
	static float CloudDistance(Vector2[] a, Vector2[] b)
	{
		float min = float.MaxValue;
		int step = (int)Math.Sqrt(Samples);
		for (int start = 0; start < Samples; start += step)
			min = Math.Min(min, Math.Min(Greedy(a, b, start), Greedy(b, a, start)));
		return min;
	}

	static float Greedy(Vector2[] a, Vector2[] b, int start)
	{
		bool[] matched = new bool[Samples];
		float sum = 0;
		for (int k = 0; k < Samples; k++)
		{
			int i = (start + k) % Samples, index = -1;
			float min = float.MaxValue;
			for (int j = 0; j < Samples; j++)
			{
				if (matched[j]) continue;
				float d = Vector3.Distance(a[i], b[j]);
				if (d < min) { min = d; index = j; }
			}
			matched[index] = true;
			sum += (1 - (float)k / Samples) * min;
		}
		return sum;
	}
}
