/*
 * Runs a given action once, on the first Update after Create, from a temporary GameObject placed
 * under the given parent, then destroys that object.
 */
using System;
using UnityEngine;

public class ExternalActionOnUpdate : MonoBehaviour
{
	private System.Action action;
	
	public static void Create (GameObject parent, System.Action action)
	{
		GameObject gameObject = new GameObject("ExternalActionOnUpdate");
		gameObject.transform.parent = parent.transform;
		gameObject.transform.position = Vector3.zero;
		
		ExternalActionOnUpdate externalActionOnUpdate = gameObject.AddComponent<ExternalActionOnUpdate>();
		externalActionOnUpdate.action = action;
	}
	
	void Update ()
	{
		action();
		Destroy(gameObject);
	}
}
