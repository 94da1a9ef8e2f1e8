using UnityEngine;
using System;

/* 
 * class DynamicFramesContent
 * ---------------------------------
 * Attached on selected object for the new texture
 */

public class DynamicFramesContent : MonoBehaviour
{
	public class Settings 
	{
		public string[] urlSources = null;
		public string[] movieURLs = null;
		public float frameRate = 0.20f;		
	}
	private Settings settings;
	
	public Texture2D defaultFrame;
	public Texture2D[] frames;	
	
	public float frameRate = 0.20f;		
	
	private string textureName;
	
	private int prevFrameId = -1;
	private bool  canRun = false;
			
	void Awake()
	{
		DynamicContentDownloader.Register(name, this);
	}
	
	void Update()
	{
		if (canRun)
		{		
			// Whole seconds modulo the frame count cycle the index once per second, e.g. with four
			// frames seconds 8, 9, 10, 11 give 0, 1, 2, 3.
			int changeTime = (int)(( DateTime.Now.Ticks / TimeSpan.TicksPerSecond )  % frames.Length);			
			if (changeTime != prevFrameId) {
				prevFrameId = changeTime;				
				gameObject.GetComponent<Renderer>().material.mainTexture = frames[changeTime];
			}
		}
	}
	
	void OnDisable()
	{
		if (textureName != "" && frames != null)
			DeleteNewContent();
	}
	
	private void DeleteNewContent()
	{		
		for (int i=0; i<frames.Length; i++)
			Destroy(frames[i]);
	}

	
	public void ApplySettings(Settings newSettings)
	{
        // The array is rebuilt only when a source list is given and its length differs; every slot
        // starts as defaultFrame.
        if (newSettings.urlSources != null && frames.Length != newSettings.urlSources.Length)
		{
			frames = new Texture2D[newSettings.urlSources.Length];
			for (int i=0; i<frames.Length; i++)		
				frames[i] = defaultFrame;
		}	
		
		frameRate = newSettings.frameRate;
		settings = newSettings;
		
		// changeTime is never -1, so this forces the next run to assign a frame.
		if (canRun)
			prevFrameId = -1;
	}
	
	public void ApplyTexture(int index, Texture2D texture)
    {
        // Indexes at or past the end are dropped silently.
        if (index >= frames.Length)
            return;

        frames[index] = texture;
		
		// Turn the render ON only if it was downloaded fine!
		canRun = true;
	}
}
