/*
 * Orders Transform objects by name for ArrayList.Sort; both arguments must be Transforms.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameObjectNameComparer : IComparer
{
	int IComparer.Compare (object a, object b)
	{
        return ((Transform) a).name.CompareTo(((Transform) b).name);
	}
}
