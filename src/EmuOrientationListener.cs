using UnityEngine;

public class EmuOrientationListener : MonoBehaviour
{
	// Constants
	private const float defaultCameraOrthoSize = 512;
	/// <summary>
	/// At this value the view is about 1211.7 units tall.
	/// </summary>
	private const float iPhoneWidePortraitOrthoSize = 605.8666f; // Tweaked for perfect OrthographicSize per device
	
	protected ScreenDriver mScreenDriver;
	
	private EmuGameBase mEmuGameBase;

    #region initialization

    private void Start()
    {
   	}

    private void CreateScreenDriver()
    {
    }

    // Register our onOrientationChanged function
    private void OnEnable()
    {
    }

    // De-register our onOrientationChanged function
    private void OnDisable()
    {
    }
    
    private void SetupCamera()
    {
    }
    #endregion

    #region Orientation changes
    private void OrientationChange(ScreenOrientation newOrientation)
    {
    }
    #region camera updates
    private void UpdateCamera(bool isLandscape)
    {
    }
    #endregion

    // hooking into the Screen driver flip
    private void UpdateDisplaySettings(ScreenDriver.DisplaySettings settings)
    {
    }
    #endregion

    // called from ScreenDriver.cs
    public void UpdateControlsFromOrientation()
    {
    }
}
