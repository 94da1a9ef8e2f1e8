using UnityEngine;
/// <summary>
/// Unity component whose Start and Update hooks run each frame but currently do nothing.
/// </summary>
public class GestureManager : MonoBehaviour
{
    /// <summary>
    /// Unity creates MonoBehaviours itself; this constructor should stay free of scene or engine
    /// calls.
    /// </summary>
    public GestureManager()
    {

    }
    // Token: 0x06000036 RID: 54 RVA: 0x0000371A File Offset: 0x0000191A
    private void Start()
    {
    }

    // Token: 0x06000037 RID: 55 RVA: 0x0000371C File Offset: 0x0000191C
    private void Update()
    {
    }
}
