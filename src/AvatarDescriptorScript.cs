/*
 * A component that holds only an asset name, set from outside.
 */
using UnityEngine;

public class AvatarDescriptorScript : MonoBehaviour
{
	public string assetName;
}
