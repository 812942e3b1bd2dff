/*
 * Resizes an orthographic camera so that the point at minimumPoint fits the view on any screen
 * shape. InitFixResolution stores the point's distance from the camera once. FixResolution then
 * multiplies orthographicSize by that distance divided by the visible half-extent. Update calls
 * FixResolution again whenever Screen.width or Screen.height changes. With mobileOnly set, none of
 * this runs except on the mobile platform.
 */
using UnityEngine;

public class AutoResolution : MonoBehaviour 
{
	
	public Camera useCamera;
	public Transform minimumPoint;
	
	public bool invertFix;
	
	protected float originalSize;
	protected Vector2 pointPos;
	
	protected float screenHorizontal;
	protected float screenVertical;
	protected float lastWidth;
	protected float lastHeight;

	public bool mobileOnly;

	void Start () 
	{
		if(!mobileOnly || GameUtility.GetPlatform() == PlatformType.Mobile)
		{
			InitFixResolution ();
			FixResolution ();
		}
	}
	
	protected void InitFixResolution()
	{
		Vector2 pointDir = minimumPoint.position - useCamera.transform.position;
		pointPos = new Vector2(Mathf.Abs(pointDir.x), Mathf.Abs(pointDir.y));
	}
	
	protected void FixResolution()
	{
		screenHorizontal = useCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - useCamera.transform.position.x;
		screenVertical = useCamera.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y - useCamera.transform.position.y;
		
		// Example: the point is 6 units right of the camera and the half-width is 4, so fixX is
		// 1.5. Max scales the size by 1.5 and the point reaches the edge; Min (invertFix) uses the
		// smaller ratio instead.
		float fixX = pointPos.x/screenHorizontal;
		float fixY = pointPos.y/screenVertical;
		
		if(!invertFix)
			useCamera.orthographicSize *= Mathf.Max(fixX, fixY);
		else
			useCamera.orthographicSize *= Mathf.Min(fixX, fixY);
		
		lastWidth = Screen.width;
		lastHeight = Screen.height;
	}

	void Update () 
	{
		if(!mobileOnly || GameUtility.GetPlatform() == PlatformType.Mobile)
		{
			if(Screen.width != lastWidth || Screen.height != lastHeight)
			{
				FixResolution ();
			}
		}
	}
}
