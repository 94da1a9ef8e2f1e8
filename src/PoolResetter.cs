/*
 * Declares an inspectable object type that adds no members of its own.
 */
using UnityEngine;

public class PoolResetter : InspectableObject
{

}
