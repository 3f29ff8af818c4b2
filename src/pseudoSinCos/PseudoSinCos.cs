/*
 * Fills two static tables with the sine and cosine of each whole degree from 0 to 359 when
 * initPseudoSinCos is called.
 */
using UnityEngine;

namespace pseudoSinCos{
public class PseudoSinCos  
{
	/// <summary>
	/// Null until initPseudoSinCos runs; indices 0 to 359.
	/// </summary>
	public static float[] SinArray;
	public static float[] CosArray;
	
	public  static void initPseudoSinCos ()
	{
		SinArray = new float[360];
		CosArray = new float[360];
			
			for (int angle = 0; angle < 360; angle++)
			{
				// Mathf.Sin takes radians, so index 90 is scaled by Deg2Rad and stores about 1.
				SinArray[angle] = Mathf.Sin(angle * Mathf.Deg2Rad);
				CosArray[angle] = Mathf.Cos(angle * Mathf.Deg2Rad);
			}
	}
}
}
