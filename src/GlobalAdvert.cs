/*
 * Holds one static counter that GameContent's Load and New reset to 1.
 */
using UnityEngine;

public class GlobalAdvert   {
	public static int FullScreenAdv = 1 ;	
	
}
