using UnityEngine;

public class EmulatorLauncher : InspectableObject
{
	float mClickTime;
	/// <summary>
	/// Rotation recorded at start, so the machine can return to it after inspection.
	/// </summary>
	Quaternion mMachineStartingRotation;

	// PUBLIC API OF THE MACHINE
	// Use this to configure what Scene to launch on click
	public string SceneName;
	public GameObject Gallery;
	float totalRotation = 0;
	/// <summary>
	/// Limit in degrees on how far the machine turns during inspection.
	/// </summary>
	public float inspectAngleCap = 30.0f;


    #region initialization
    void Start()
    {
  	}
    #endregion
    #region normal update functions
    void Update()
    {
    
    }
    #endregion
    #region Inspection
    protected override void OnEnterInspection()
    {
  	}

  	protected override void OnExitInspection()
  	{
  	}
    #endregion

    public void StartGame()
    {
    }
    
    public void StartAttractMode()
    {
    }
    
    public void StopAttractMode()
    {
    }

    public void Pivot(float angleRate)
    {
    }
}
