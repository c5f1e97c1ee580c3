using UnityEngine;

/// <summary>
/// Performs scaling on an object based on the screen size so the object should always appear the
/// correct size on any resolution or aspect ratio.  The object's on-screen bounding box is compared
/// with the reference screen size.  The object can either keep its aspect ratio, scaling by one axis,
/// or be scaled independently along the horizontal and vertical axes.
/// </summary>
[ExecuteInEditMode]
public class EZScaleObject : EZScreenPlacement
{
	public enum SCALING_METHOD
	{
		VERTICAL, // use the screen height to calculate a scaling factor
		HORIZONTAL // use the screen width to calculate a scaling factor
	}

	/// <summary>
	/// Specify either horizontal or vertical scaling
	/// </summary>
	public SCALING_METHOD scaleAxis;

	/// <summary>
	/// Value for horizontal scaling.  If smaller or larger than 1, scales the object based off of the horizontal scale
	/// axis.  If keep aspect ratio is true and scaleAxis is HORIZONTAL, this value scales the object up or down in all directions.
	/// </summary>
	public float horizontalScale = 1.0f;
	
	/// <summary>
	/// Vertical scaler used when scaleAxis is VERTICAL or keepAspectRatio is false.
	/// </summary>
	public float verticalScale = 1.0f;

	/// <summary>
	/// If true, object is scaled along the chosen axis so that the object keeps it's aspect ratio.  If false,
	/// each horizontal and vertical axis can be scaled independently, so the aspect ratio of the object can change.
	/// </summary>
	public bool keepAspectRatio = true;
	
	/// <summary>
	/// Positions on screen using a specific scaling method.  Called from EZScreenPlacement
	/// </summary>
	public override void PositionOnScreen()
	{
		// Without a renderer this is zero, and each scaleVal != 0 check then leaves the scale
		// untouched.
		Vector2 scrSize = GetScreenSize();

		if (keepAspectRatio)
		{
            
            if( scaleAxis == SCALING_METHOD.HORIZONTAL )
            {
                // The object ends up spanning horizontalScale * screenSize.x pixels. Example:
                // measured 200 px with screenSize.x 100 gives scaleVal 2, so the scale is halved
                // at horizontalScale 1. The factor comes from the current measured size, so
                // repeated calls settle rather than compound.
                float scaleVal = scrSize.x / screenSize.x;
                if( scaleVal != 0 ) 
                    gameObject.transform.localScale *= horizontalScale / scaleVal;
            }
            else
            {
                float scaleVal = scrSize.y / screenSize.y;
                if( scaleVal != 0 ) 
                    gameObject.transform.localScale *= verticalScale / scaleVal;
                
            }
		}
		else
		{
            // Width and height are fitted separately, to horizontalScale * screenSize.x and
            // verticalScale * screenSize.y; z is left as is.
            float scaleVal = scrSize.x / screenSize.x;
            Vector3 newScale = new Vector3(gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
            if( scaleVal != 0 ) 
                newScale.x *= horizontalScale / scaleVal;
            scaleVal = scrSize.y / screenSize.y;
            if( scaleVal != 0 ) 
                newScale.y *= verticalScale / scaleVal;
		
            // Send an event so other EZ components can continue to keep themselves constrained if this one changed dimensions
            gameObject.transform.localScale = newScale;
            SendMessage("OnReposition", SendMessageOptions.DontRequireReceiver);
        
		}
		
		// Runs after scaling so the base placement uses the new size.
		base.PositionOnScreen();
	}
    
    /// <summary>
    /// Creates an EZScaleObjectMirror object if one doesn't already exist
    /// </summary>
    public override void DoMirror()
    {
        // Mirrors only track inspector edits, so nothing is created in play mode.
        if (Application.isPlaying)
            return;
        
        // The snapshot is taken only when the mirror is first created.
        if(mirror == null)
        {
            mirror = new EZScaleObjectMirror();
            mirror.Mirror(this);
        }
        
        base.DoMirror();
    }
	
	/// <summary>
	/// Used to calculate the size of the renderer bounding box on screen
	/// </summary>
	public Vector2 GetScreenSize()
	{
        if( gameObject.renderer == null )
            return Vector2.zero;
        
		float xmin = Mathf.Infinity;
		float ymin = Mathf.Infinity;
		float xmax = Mathf.NegativeInfinity;
		float ymax = Mathf.NegativeInfinity;

		// All eight corners of the bounds are projected, because under perspective or rotation any
		// of them can be the on-screen extreme. The min corner seeds the range.
		Vector3 bounds = renderCamera.WorldToScreenPoint(gameObject.renderer.bounds.min);
		xmin = xmax = bounds.x;
		ymin = ymax = bounds.y;
		
		bounds = renderCamera.WorldToScreenPoint(gameObject.renderer.bounds.max);
		SetMinMax(bounds, ref xmin, ref ymin, ref xmax, ref ymax);
	
		bounds = renderCamera.WorldToScreenPoint(new Vector3(gameObject.renderer.bounds.min.x,
			gameObject.renderer.bounds.min.y, gameObject.renderer.bounds.max.z));
		SetMinMax(bounds, ref xmin, ref ymin, ref xmax, ref ymax);
				
		bounds = renderCamera.WorldToScreenPoint(new Vector3(gameObject.renderer.bounds.min.x,
			gameObject.renderer.bounds.max.y, gameObject.renderer.bounds.min.z));
		SetMinMax(bounds, ref xmin, ref ymin, ref xmax, ref ymax);
		
		bounds = renderCamera.WorldToScreenPoint(new Vector3(gameObject.renderer.bounds.max.x,
			gameObject.renderer.bounds.min.y, gameObject.renderer.bounds.min.z));
		SetMinMax(bounds, ref xmin, ref ymin, ref xmax, ref ymax);
		
		bounds = renderCamera.WorldToScreenPoint(new Vector3(gameObject.renderer.bounds.min.x,
			gameObject.renderer.bounds.max.y, gameObject.renderer.bounds.max.z));
		SetMinMax(bounds, ref xmin, ref ymin, ref xmax, ref ymax);
		
		bounds = renderCamera.WorldToScreenPoint(new Vector3(gameObject.renderer.bounds.max.x,
			gameObject.renderer.bounds.max.y, gameObject.renderer.bounds.min.z));
		SetMinMax(bounds, ref xmin, ref ymin, ref xmax, ref ymax);
	
		bounds = renderCamera.WorldToScreenPoint(new Vector3(gameObject.renderer.bounds.max.x,
			gameObject.renderer.bounds.min.y, gameObject.renderer.bounds.max.z));
		SetMinMax(bounds, ref xmin, ref ymin, ref xmax, ref ymax);

		return new Vector2(xmax - xmin, ymax - ymin);
	}
	
	/// <summary>
	/// Widens the running 2D range to include testvec; z is ignored.
	/// </summary>
	protected void SetMinMax(Vector3 testvec, ref float xmin, ref float ymin, ref float xmax, ref float ymax )
	{
		if( testvec.x < xmin )
			xmin = testvec.x;
		if( testvec.x > xmax )
			xmax = testvec.x;
		if( testvec.y < ymin )
			ymin = testvec.y;
		if( testvec.y > ymax )
			ymax = testvec.y;
	}
}

/// <summary>
/// Mirrors EZScaleObject so we can tell if anything changed in the editor
/// </summary>
public class EZScaleObjectMirror : EZScreenPlacementMirror
{
    public EZScaleObject.SCALING_METHOD scaleAxis;
    public float horizontalScale = 1.0f;
    public float verticalScale = 1.0f;
    public bool keepAspectRatio = true;
    
    /// <summary>
    /// Mirrors the EZScreenPlacement object
    /// </summary>
    /// <param name="sp">
    /// A <see cref="EZScreenPlacement"/>
    /// </param>
    public override void Mirror(EZScreenPlacement sp)
    {
        // sp must be an EZScaleObject, otherwise esg is null and the next line throws.
        EZScaleObject esg = sp as EZScaleObject;
        
        horizontalScale = esg.horizontalScale;
        verticalScale = esg.verticalScale;
        scaleAxis = esg.scaleAxis;
        keepAspectRatio = esg.keepAspectRatio;
        
        base.Mirror(sp);
    }
    
    /// <summary>
    /// Overridden from EZScreenPlacementMirror to check for changes
    /// </summary>
    public override bool DidChange(EZScreenPlacement sp)
    {
        // Own fields are compared first; the base placement fields are checked only when these all
        // match.
        EZScaleObject esg = sp as EZScaleObject;
        
        if (esg.horizontalScale != horizontalScale)
            return true;
        if (esg.verticalScale != verticalScale)
            return true;
        if (esg.scaleAxis != scaleAxis)
            return true;
        if (esg.keepAspectRatio != keepAspectRatio)
            return true;
        
        return base.DidChange(sp);
    }
}
