using UnityEngine;

public class PoolGui : MonoBehaviour
{
}
