/*
 * Each frame, enables the renderers of registered objects whose collider bounds touch the main
 * camera's view frustum and disables the rest. Objects add and remove themselves through the
 * static methods, which need instance to be set in Awake first.
 */
using UnityEngine;

public class GameOptimization : MonoBehaviour
{
	public static GameOptimization instance;
	public System.Collections.Generic.List<DynamicRenderer> DynamicRenderers = new System.Collections.Generic.List<DynamicRenderer>();

	void Awake()
	{
		instance = this;
	}

	public static void AddDynamicRenderer(DynamicRenderer renderer)
	{
		instance.DynamicRenderers.Add(renderer);
	}

	public static void RemoveDynamicRenderer(DynamicRenderer renderer)
	{
		instance.DynamicRenderers.Remove(renderer);
	}

	void Update()
	{
		for(int i = 0; i < DynamicRenderers.Count; i++)
		{
			if(CanBeSeen(DynamicRenderers[i]))
			{
				for(int j = 0; j < DynamicRenderers[i].Renderers.Count; j++)
				{
					// A renderer is written only when its state has to change.
					if(DynamicRenderers[i].Renderers[j].enabled == false)
						DynamicRenderers[i].Renderers[j].enabled = true;
				}
			}
			else
			{
				for(int j = 0; j < DynamicRenderers[i].Renderers.Count; j++)
				{
					if(DynamicRenderers[i].Renderers[j].enabled == true)
						DynamicRenderers[i].Renderers[j].enabled = false;
				}
			}
		}
	}

	public bool CanBeSeen(DynamicRenderer dynRenderer)
    {    	
		// With no camera tagged as main, everything counts as visible, so nothing is hidden.
		if(Camera.main == null)
			return true;
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);    
	    if (GeometryUtility.TestPlanesAABB(planes, dynRenderer.collider.bounds))
	        return true;
	    else
	        return false;   
    }
}
