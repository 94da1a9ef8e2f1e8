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
        CreateScreenDriver();
        SetupCamera();
   	}

    // The device's screen driver prefab, or a blank placeholder where the scene has none.
    private void CreateScreenDriver()
    {
        GameObject prefab = Screen.width > 1024 ? mEmuGameBase.ScreenDriverPad : mEmuGameBase.ScreenDriverPhone;
        GameObject driver = prefab != null ? (GameObject)Instantiate(prefab) : new GameObject("ScreenDriver");
        mScreenDriver = driver.GetComponent<ScreenDriver>() ?? driver.AddComponent<ScreenDriver>();
    }

    // Register our onOrientationChanged function (the game it turns is known from here on, as the
    // event may fire before Start)
    private void OnEnable()
    {
        mEmuGameBase = GetComponent<EmuGameBase>();
        Observer.RegisterEvent("OrientationChange", OrientationChange, this);
    }

    // De-register our onOrientationChanged function
    private void OnDisable()
    {
        Observer.RemoveEvent("OrientationChange", OrientationChange, this);
    }
    
    private void SetupCamera()
    {
        UpdateCamera(Screen.orientation != ScreenOrientation.Portrait);
    }
    #endregion

    #region Orientation changes
    private void OrientationChange(ScreenOrientation newOrientation)
    {
        UpdateCamera(newOrientation != ScreenOrientation.Portrait);
        UpdateControlsFromOrientation();
    }
    #region camera updates
    private void UpdateCamera(bool isLandscape)
    {
        GameObject cameraObject = GameObject.Find("Main Camera");
        Camera sceneCamera = cameraObject == null ? null : cameraObject.GetComponent<Camera>();
        if (sceneCamera != null)
            sceneCamera.orthographicSize = isLandscape ? defaultCameraOrthoSize : iPhoneWidePortraitOrthoSize;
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
        mEmuGameBase.ChangeControlSchemes(mEmuGameBase.CurrentControlScheme);
    }
}
