using UnityEngine;

public class TileUtil {
	
	public const float PIXELS_PER_UNIT = 100f;
	
	// pixel coords grow down the rows, world y grows up
	public static Vector3 ComputePixelPosition(Int2 pixels){
		return new Vector3(pixels.x / PIXELS_PER_UNIT, -pixels.y / PIXELS_PER_UNIT, 0);
	}
	
	public static void Place(Transform trans, Int2 pixels){
		trans.localPosition = ComputePixelPosition(pixels);
	}
	
	public static void ResetTransform(Transform trans){
		trans.localPosition = Vector3.zero;
	}
}
