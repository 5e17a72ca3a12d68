/*
 * Gathers an object's renderers and its main collider into a DynamicRenderer, then registers it
 * with GameOptimization for the object's lifetime so the renderers are shown or hidden by camera
 * visibility.
 */
using UnityEngine;

public class DynamicRendererBehaviour : MonoBehaviour
{	
	/// <summary>
	/// Must be assigned, because GameOptimization tests this collider's bounds against the camera
	/// every frame.
	/// </summary>
	public Collider mainCollider;
	[HideInInspector]
	public DynamicRenderer dynamicRenderer;

	void Start()
	{
		this.dynamicRenderer = new DynamicRenderer();
		this.dynamicRenderer.collider = mainCollider;
		if(this.GetComponent<Renderer>() != null)
		{
			this.dynamicRenderer.Renderers.Add(this.GetComponent<Renderer>());
			Debug.Log("Main Renderer wasn't null");
		}
		Renderer[] renderers = this.GetComponentsInChildren<Renderer>(); // should grab child object with the renderer attached..
		Debug.Log("found child renderers: " + renderers.Length);
		for(int i = 0; i < renderers.Length; i++) { this.dynamicRenderer.Renderers.Add(renderers[i]); }

		GameOptimization.AddDynamicRenderer(this.dynamicRenderer);
	}

	void OnDestroy()
	{
		// Unregisters the entry so the optimizer stops touching renderers of a destroyed object.
		GameOptimization.RemoveDynamicRenderer(this.dynamicRenderer);
	}
}
[System.Serializable]
public class DynamicRenderer
{
	public Collider collider;
	public System.Collections.Generic.List<Renderer> Renderers = new System.Collections.Generic.List<Renderer>();
}
