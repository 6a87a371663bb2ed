/**
* @brief Defines the treatment of auto control points adjacent to the spline ends.
* 
* For closed splines the tangent at the end replicates that at the start. For
* open splines there are also two modes, AUTO in which the tangent l rentins it's
* current direction but the magnitude is halved (assuming automatic tangent calculation
* is enabled), AUTOCLOSED in which the tangent behaves as in a closed spline even though
* the actual spline is not. This latter equates to having a virtual "loop" in the spline.
* @see UnitySpline
*/
#region eEndPointsMode
public enum eEndPointsMode
{
	/// <summary>
	/// Open spline: the end tangent keeps its direction at half its magnitude.
	/// </summary>
	AUTO,
	/// <summary>
	/// Tangent treated as if the spline were closed.
	/// </summary>
	AUTOCLOSED,
	EXPLICIT
}
#endregion
