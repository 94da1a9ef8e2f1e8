using UnityEngine;

/* 
 * class DynamicTextureContent
 * ---------------------------------
 * Attached on selected object for the new texture
 */

public class DynamicTextureContent : MonoBehaviour
{
	public bool hasNewContent;
	public string urlLink;
	
	private Texture2D newTexture;
	
	private Material newMaterial;
		
	void Awake()
	{
		// The downloader finds this object by its name in the content definition.
		DynamicContentDownloader.Register(name, this);
	}
		
	public void ApplyContent(Texture2D theTexture)
	{
		newTexture = theTexture;	
		// Renderer.material gives this renderer its own material instance, so other objects
		// sharing the material are untouched.
		gameObject.GetComponent<Renderer>().material.mainTexture = newTexture;		
	}
	
	void OnDisable()
	{
		// The applied texture is destroyed on disable, so it must not also be used elsewhere.
		if (newTexture != null)
			DeleteNewContent();
	}
	
	private void DeleteNewContent()
	{				
			Destroy (newTexture);
	}

	private void OnRelease(Ray cameraRay)
	{
		// A null or empty link makes a tap do nothing.
		if (urlLink != null && urlLink != "")
			G.OpenURL(urlLink,this.GetType().ToString());
	}
}
