using UnityEngine;

using com.pelterel;

using com.pelterel.audio;
using com.pelterel.managers;

/// <summary>
/// An inspectable prize counter that overrides only the enter and exit inspection hooks.
/// </summary>
public class RedemptionCounter : InspectableObject {

	protected override void OnEnterInspection()
	{

	}

	protected override void OnExitInspection()
	{	
		
	}

}
