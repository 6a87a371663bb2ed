/**
* 
* Enum listing the various modes of traversal along a spline.
* @see SplineController
*/
#region eWrapMode
using UnityEngine;

public enum eWrapMode 
{ 
	/// <summary>
	/// Traversal stops at the end of the path.
	/// </summary>
	ONCE,
	/// <summary>
	/// Traversal starts again from the beginning.
	/// </summary>
	LOOP,
}
#endregion
