using UnityEngine;

public class ArcadeManager : MonoBehaviour {
	
    public ArcadeManager()
        : base()
    {
    }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Takes a pause flag but has no body, so calling it does nothing.
	/// </summary>
	private void PauseAllEmulators(bool pause) {
	}
}
