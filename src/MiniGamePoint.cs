/*
 * Holds two inspector-set integers: a point count and an attractor strength.
 */
using UnityEngine;

public class MiniGamePoint : MonoBehaviour {
	
	public int numPoints;
	
	public int attractorStrength;
}
