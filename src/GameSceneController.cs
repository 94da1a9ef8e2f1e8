using UnityEngine;

// Manages initialization tasks for game scene
public class GameSceneController : MonoBehaviour
{
    #region initialization
    /// <summary>
    /// Guards one-time scene setup when that setup runs from Update rather than Start.
    /// </summary>
    private bool mInitialized = false;
    #endregion

    private GameObject mEmulator;

    private GameObject mCabinet;

    #region initialization
    void Start ()
    {
    }
    #endregion

    #region Update
    void Update ()
    {
   	}
   	#endregion
}
