/*
 * A MonoBehaviour with no members of its own.
 */
using UnityEngine;

public class MenuCommands : MonoBehaviour
{
}
