/*
 * Creates the emulator for the loaded scene. Start looks up the scene's game definition and adds
 * its emulator component to a new Emulator object, and Update adds the orientation listener once,
 * a frame later.
 */
using UnityEngine;

// Manages initialization tasks for game scene
public class GameSceneController : MonoBehaviour
{
    #region initialization
    private bool mInitialized = false;
    #endregion

    private GameObject mEmulator;

    private GameObject mCabinet;

    #region initialization
    void Start ()
    {
        CoreGameDef? def = G.GetCoreGameDef(Application.loadedLevelName);
        if (def == null)
        {
            Debug.LogError("No game is defined for scene " + Application.loadedLevelName);
            return;
        }
        mCabinet = GameObject.Find("Cabinet");
        mEmulator = new GameObject("Emulator");
        mEmulator.AddComponent(def.Value.emulatorType);
        Debug.Log("GameSceneController: " + def.Value.friendlyName + " emulator created");
    }
    #endregion

    #region Update
    void Update ()
    {
        // If Start found no game, mEmulator stays null and nothing is ever added.
        if (mInitialized || mEmulator == null)
            return;
        mInitialized = true;
        mEmulator.AddComponent<EmuOrientationListener>();
   	}
   	#endregion
}
