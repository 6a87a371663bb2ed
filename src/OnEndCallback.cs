/**
* @brief Delegate function noticing of the end of a spline path 
* @see SplineController
*/
#region OnEndCallback
using UnityEngine;

/// <summary>
/// Called when a spline path ends.
/// </summary>
public delegate void OnEndCallback();
#endregion
