/*
 * Lets a scene object exist only in listed level layouts, destroying itself when the current
 * layout is missing from its list.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSpecificObject : MonoBehaviour {
    public List<LevelLayout> activeLayouts;

	//Returns whether object was destroyed
	public bool DestroyIfNotNeeded(LevelLayout curLayout) {
        if (activeLayouts.Contains(curLayout) == false) {
            Destroy(gameObject);
            return true;
        }
        return false;
    }

}
