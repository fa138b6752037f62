/*
 * Helpers for mapping a world point into a UI element's parent space and for clamping a float.
 */
using System;
using UnityEngine;

public static class MathUtils {
	public static Vector2 WorldToCanvasPosition(RectTransform myRectTransform, Vector2 worldPos, Camera camera) {
		Vector2 movePos;

		RectTransformUtility.ScreenPointToLocalPointInRectangle(myRectTransform.parent as RectTransform, RectTransformUtility.WorldToScreenPoint(camera, worldPos), camera, out movePos);

		return movePos;
	}

	/// <summary>
	/// Throws when min exceeds max; Clamp(5, 0, 3) returns 3.
	/// </summary>
	public static float Clamp(float f, float min, float max) {
		if(min > max) {
			throw new Exception("Clamp min and max are not in the right order!");
		}

		if(f < min) {
			f = min;
		} else if(f > max) {
			f = max;
		}

		return f;
	}
}
