/*
 * MonoBehaviour whose constructor, Start and Update are all empty, so it does nothing per frame.
 */
using UnityEngine;
public class GestureManager : MonoBehaviour
{
    public GestureManager()
    {

    }
    private void Start()
    {
    }

    private void Update()
    {
    }
}
