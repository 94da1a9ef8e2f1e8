/*
 * Runs an enumerator as a coroutine on a new child of the given parent, so it does not depend on
 * the caller's own component staying active, and destroys that child once the enumerator finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExternalCoroutine : MonoBehaviour
{
	public static void StartExternalCoroutine (GameObject parent, IEnumerator coroutine)
	{
		GameObject gameObject = new GameObject("ExternalCoroutine");
		gameObject.transform.parent = parent.transform;
		gameObject.transform.position = Vector3.zero;
		
		ExternalCoroutine externalCoroutine = gameObject.AddComponent<ExternalCoroutine>();
		externalCoroutine.StartCoroutine(externalCoroutine.MyCoroutine(coroutine));
	}
	
	private IEnumerator MyCoroutine (IEnumerator coroutine)
	{
		while (coroutine.MoveNext())
			yield return coroutine.Current;
		
		Destroy(gameObject);
	}
}
