using System;

#if UNITY_EDITOR
using UnityEditor;
#endif

using UnityEngine;

[ExecuteInEditMode]
public class ScaleToFit : ScreenSizeListener
{
	public SpriteRenderer background;
	public MeshRenderer backgroundMesh;
	public UIWidget backgroundWidget;

	UIRoot uiRoot;
	Transform resizedTransform;

	void Awake() 
	{
		base.Awake();
	}
	
	void Resize()
	{
		ResizeSpriteToScreen();
		ResizeMeshToScreen();
		ResizeWidgetToScreen();
	}

	protected override void OnResize()
	{
		Resize();
	}
	
	void ResizeSpriteToScreen() 
	{
		if (Camera.main == null) return;
		
		if (background == null) 
		{
			background = GetComponent<SpriteRenderer>();
		}
		
		if (background != null) 
		{
			resizedTransform = background.transform;
		}
		
		if (resizedTransform == null) 
		{
			resizedTransform = transform;
		}
		
		// Only attempt to attach to camera if the background sprite is set.
		if (background != null && background.sprite != null) 
		{
			resizedTransform.localScale = new Vector3(1, 1, 1); // Scaling is unreliable at the start.
			
			var width = background.sprite.bounds.size.x;
			var height = background.sprite.bounds.size.y;
			var worldScreenHeight = Camera.main.orthographicSize * 2.0f;
			var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
			
			float horizontalStretchFactor = worldScreenWidth / width; 
			float verticalStretchFactor = worldScreenHeight / height;
			
			if (float.IsNaN(horizontalStretchFactor))
			{
				horizontalStretchFactor = 1.0f;
			}
			if (float.IsNaN(verticalStretchFactor))
			{
				verticalStretchFactor = 1.0f;
			}
			
			float horizontalScale = horizontalStretchFactor;
			float verticalScale = verticalStretchFactor;
			if (horizontalStretchFactor < verticalStretchFactor) 
			{
				verticalScale = horizontalStretchFactor;
			} 
			if (horizontalStretchFactor > verticalStretchFactor) 
			{
				horizontalScale = verticalStretchFactor;
			}
			
			resizedTransform.localScale = new Vector3(horizontalScale, verticalScale, 1);
		}
	}
	
	void ResizeMeshToScreen() 
	{
		if (Camera.main == null) return;
		
		if (backgroundMesh == null) 
		{
			backgroundMesh = GetComponent<MeshRenderer>();
		}
		
		if (backgroundMesh != null) 
		{
			resizedTransform = backgroundMesh.transform;
		}
		
		if (resizedTransform == null) 
		{
			resizedTransform = transform;
		}
		
		// Only attempt to attach to camera if the background sprite is set.
		if (backgroundMesh != null && backgroundMesh.sharedMaterial !=null && backgroundMesh.sharedMaterial.mainTexture != null) 
		{
			resizedTransform.localScale = new Vector3(1, 1, 1); // Scaling is unreliable at the start.
			int width = backgroundMesh.sharedMaterial.mainTexture.width;
			int height = backgroundMesh.sharedMaterial.mainTexture.height;

			float aspectRatioX = 1;
			float aspectRatioY = 1;
			if (width > height)
			{
				aspectRatioY = (((float) height)/width);
			}
			else
			{
				aspectRatioX = (((float) width)/height);
			}

			float worldScreenHeight = Camera.main.orthographicSize * 2.0f;
			float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
			
			float horizontalStretchFactor = Mathf.Ceil(worldScreenWidth / aspectRatioX);
			float verticalStretchFactor = Mathf.Ceil(worldScreenHeight / aspectRatioY);
			
			float horizontalScale = horizontalStretchFactor;
			float verticalScale = verticalStretchFactor;

			if (horizontalStretchFactor > verticalStretchFactor) 
			{
				verticalScale = horizontalStretchFactor;
			}
			
			if (horizontalStretchFactor < verticalStretchFactor) 
			{
				horizontalScale = verticalStretchFactor;
			}
			
			resizedTransform.transform.localScale = new Vector3(horizontalScale * aspectRatioX, verticalScale * aspectRatioY, 1);
		}
	}
	
	void ResizeWidgetToScreen() 
	{
		if (backgroundWidget == null) 
		{
			backgroundWidget = GetComponent<UIWidget>();
		}
		
		if (backgroundWidget != null) 
		{
			if (uiRoot == null) 
			{
				uiRoot = NGUITools.FindInParents<UIRoot>(transform);
			}
			
			float uiScale = 1f;
			
			switch (uiRoot.scalingStyle) 
			{
			case UIRoot.Scaling.Flexible:
				{
					float minimumHeight = uiRoot.minimumHeight;
					float maximumHeight = uiRoot.maximumHeight;
					
					uiScale = Math.Min(Screen.height / minimumHeight, Screen.height / maximumHeight);
					
					break;
				}
			case UIRoot.Scaling.Constrained:
				{
					float manualWidth = uiRoot.manualWidth;
					float manualHeight = uiRoot.manualHeight;
					
					uiScale = Math.Min(Screen.width / manualWidth, Screen.height / manualHeight);
					break;
				}
				
			case UIRoot.Scaling.ConstrainedOnMobiles:
				{
					float manualWidth = uiRoot.manualWidth;
					float manualHeight = uiRoot.manualHeight;
					
					uiScale = Math.Min(Screen.width / manualWidth, Screen.height / manualHeight);
					
					break;
				}
				
			}
			
			float widgetAspect = backgroundWidget.aspectRatio;
			
			// 1. compare aspect 
			float multiplyLogic = 1f;
			
			float screenAspect = (float) Screen.width / Screen.height;
			
			switch (backgroundWidget.keepAspectRatio) 
			{
			case UIWidget.AspectRatioSource.Free:
				backgroundWidget.width = (int)(Mathf.Ceil(Screen.width / uiScale));
				backgroundWidget.height = (int)(Mathf.Ceil( Screen.height / uiScale));
				break;
			case UIWidget.AspectRatioSource.BasedOnWidth:
				
				// make this instead of screenAspect > widgetAspect as oversized, so we have to make it ok sized or undersized
				if (widgetAspect > screenAspect) 
				{
					multiplyLogic = widgetAspect / screenAspect;
				}
				
				backgroundWidget.width = (int)(Mathf.Ceil(Screen.width / uiScale * multiplyLogic));
				break;
				
			case UIWidget.AspectRatioSource.BasedOnHeight:
				
				// make this instead of screenAspect > widgetAspect as oversized, so we have to make it ok sized or undersized
				if (widgetAspect < screenAspect) 
				{
					multiplyLogic = screenAspect / widgetAspect;
				}
				
				backgroundWidget.height = (int)(Mathf.Ceil(Screen.height / uiScale * multiplyLogic));
				break;
			}
			
			
		}
	}
}
