/*
 * Makes a renderer draw just above an NGUI sprite. It copies the sprite's draw-call render queue
 * plus an offset onto all its materials, and by default disables itself after one pass.
 */
using UnityEngine;

class EffectUiQueue : MonoBehaviour 
{
	public  UISprite spirite = null;
	public  int rendererQOffset = 2;//偏移
	
	public bool  runOnlyOnce = true;

	void Update()
	{
		//进行排序处理

		Renderer render = this.GetComponent<Renderer>();
		if(render == null)
		{
			return;
		}

		render.sortingLayerName = "Default";

		//根据 spirit  drawCall  renderQueue 进行渲染
		if(spirite != null)
		{
			if(render != null && spirite.drawCall != null)
			{
				//设置材质的RQ
				int renderQ = spirite.drawCall.renderQueue + rendererQOffset;
				render.material.renderQueue = renderQ;

				for(int i = 0; i < render.materials.Length; i++)
				{
					render.materials[i].renderQueue = renderQ;
				}
			}
		}
		else
		{	
				// With no sprite set, the offset itself becomes the absolute render queue.
				render.material.renderQueue = rendererQOffset;
		}

	if(runOnlyOnce && Application.isPlaying && this.enabled)
		{
			this.enabled = false;
		}
	}
}
