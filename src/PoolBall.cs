using UnityEngine;

public class PoolBall : MonoBehaviour
{
}
