/*
 * Loads a Resources asset from path + "/" + id, logging the full path and returning null when
 * nothing loads.
 */
using UnityEngine;

public class ResourceManager : CreateIntance<ResourceManager> {

	public Object LoadObject(string id, string path)
	{
		Object o;

		string ObjectPath = path + "/" + id;

		if((o = Resources.Load(ObjectPath)) == null)
		{
			Debug.Log("Resource Manager load object fail. Path: " + ObjectPath);
		}
		
		return o;

	}
}
