/**
* @brief Enum distinguishing between spline control point types
* @see SplineNode
*/
#region eOrientationMode
public enum eOrientationMode
{
    /// <summary>
    /// Type of spline control point.
    /// </summary>
    NODE,
    TANGENT
}
#endregion
