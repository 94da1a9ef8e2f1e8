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
	/// <summary>
	/// Seconds after a visit ends before the machine goes back to attract mode.
	/// </summary>
	const float kAttractModeDelay = 10.0f;


    #region initialization
    void Start()
    {
        mMachineStartingRotation = transform.rotation;
        StartAttractMode();
    }
    #endregion
    #region normal update functions
    void Update()
    {
        // Left alone for a while after its last visit, the machine goes back to attract mode.
        if (mClickTime > 0f && Time.time - mClickTime > kAttractModeDelay) {
            mClickTime = 0f;
            StartAttractMode();
        }
    }
    #endregion
    #region Inspection
    protected override void OnEnterInspection()
    {
        mClickTime = 0f;
        StopAttractMode();
    }

  	protected override void OnExitInspection()
  	{
  		transform.rotation = mMachineStartingRotation;
  		totalRotation = 0;
  		mClickTime = Time.time;
  	}
    #endregion

    public void StartGame()
    {
        Debug.Log("Starting " + SceneName);
        G.ReportGameStartInArcadeScene(this);
        Application.LoadLevel(SceneName);
    }
    
    public void StartAttractMode()
    {
        if (Gallery != null)
            Gallery.SetActive(true);
    }
    
    public void StopAttractMode()
    {
        if (Gallery != null)
            Gallery.SetActive(false);
    }

    public void Pivot(float angleRate)
    {
        // The machine turns about its upright axis, never more than inspectAngleCap from where it stood.
        float turn = Mathf.Clamp(totalRotation + angleRate, -inspectAngleCap, inspectAngleCap) - totalRotation;
        totalRotation += turn;
        transform.rotation = mMachineStartingRotation * Quaternion.AngleAxis(totalRotation, Vector3.up);
    }
}
