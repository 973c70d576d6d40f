// Stand-in for iTween: not iTween, only MoveTo along a path at even speed (linear; with movetopath
// from where the object stands), then the
// oncomplete message sent to the oncompletetarget.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	Vector3[] path;
	float length;
	float time;
	float elapsed;
	string oncomplete;
	GameObject target;

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.path = (Vector3[])args["path"];
		tween.time = (float)args["time"];
		tween.oncomplete = (string)args["oncomplete"];
		tween.target = (GameObject)args["oncompletetarget"];
		if ((bool)args["movetopath"])
		{
			Vector3[] path = new Vector3[tween.path.Length + 1];
			path[0] = target.transform.position;
			tween.path.CopyTo(path, 1);
			tween.path = path;
		}
		for (int i = 1; i < tween.path.Length; i++) tween.length += Vector3.Distance(tween.path[i - 1], tween.path[i]);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float along = length * Mathf.Clamp01(elapsed / time);
		for (int i = 1; i < path.Length; i++)
		{
			float segment = Vector3.Distance(path[i - 1], path[i]);
			if (along <= segment || i == path.Length - 1)
			{
				transform.position = Vector3.Lerp(path[i - 1], path[i], segment > 0 ? along / segment : 1);
				break;
			}
			along -= segment;
		}
		if (elapsed >= time)
		{
			enabled = false;
			target.SendMessage(oncomplete);
		}
	}
}
