using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The TouchProxy is standing in place of Unity's built-in touch functionality.
// The touch functionality doesn't let you determine which object the touch hit
// and I wanted a lot more control over the process anyway.
public class TouchProxy : MonoBehaviour
{
	//SINGLETON OBJECT
	public static TouchProxy instance;

	//CLASS MEMBERS ===================================================
	//CURRENT RAYCASTER
	public GraphicRaycaster currentRaycaster;

	//Master list of touch input recipients
	private List<TouchRegistree> touchRegistrees = new List<TouchRegistree>();

	//Keeps track of touch input associations between fingerIDs and recipients.
	private Dictionary<int, TouchRegistree> activeRegistrees = 
		new Dictionary<int, TouchRegistree>();

	//For keeping track of mouse association with an object
	private TouchRegistree mouseTouchRegistree;
	
	//-----------------------------------------------------------------
	private void Awake() {
		// Only the surviving instance sets up the input flags.
		if (!instance) {
			instance = this;
			DontDestroyOnLoad(gameObject);
			instance.Startup();
		}
		else {
			Destroy(gameObject);
		}               
	}

	private void Startup() {
		//Enable multi-touch, for games that need it (rhythm game is one)
		Input.multiTouchEnabled = true;
		// Off so a tap is not seen twice, once as a touch and once through the mouse path in
		// Update.
		Input.simulateMouseWithTouches = false;
	}

	//Send out touch updates to any TouchRegistrees in the scene
	private void Update() {
		// With no raycaster, nothing is dispatched, including moves and ends of touches already in
		// progress.
		if (currentRaycaster == null) {
			Debug.Log("No graphic raycaster in scene!");
			return;
		}
		DebugPanel.LogText("Event camera: " + 
			this.currentRaycaster.eventCamera.name);

		foreach (Touch t in Input.touches) {
			HandleTouchInput(t);
		}

		//Receive the mouse data, package it into the existing system
		Touch newT = new Touch();
		bool catchData = true;
		// Down is tested before Up, so a press and release in the same frame reads as Began.
		if (Input.GetMouseButtonDown(0)) newT.phase = TouchPhase.Began;
		else if (Input.GetMouseButtonUp(0)) newT.phase = TouchPhase.Ended;
		else if (Input.GetMouseButton(0)) newT.phase = TouchPhase.Moved;
		else catchData = false;

		if (catchData) {
			newT.position = Input.mousePosition;
			HandleTouchInput(newT, true);
		}

	}

	// Handle each action for touch input
	private void HandleTouchInput(Touch t, bool isMouseTouch = false) {
		int fingerID = t.fingerId;

		//When the touch begins:
		if (t.phase == TouchPhase.Began && currentRaycaster != null) {
			Debug.Log("Sending out raycast - touch began");
			DebugPanel.LogText("Sending out raycase - touch began");
			
			//Launch a raycast, see if it hits any registered recipients
			PointerEventData pointerEventData 
				= new PointerEventData(null);
			pointerEventData.position = t.position;

			List<RaycastResult> results = new List<RaycastResult>();

			// The loop below stops at the first result that resolves to a registered registree.
			// Results that don't resolve are passed over.
			currentRaycaster.Raycast(pointerEventData, results);

			//If it hits something, try getting a touch registree from the object
			if (results != null) {
				
				foreach (RaycastResult r in results) {
					Debug.Log("Raycast hit something!");
					DebugPanel.LogText("Raycast hit something!");
					GameObject objHit = r.gameObject;

					//Search for the touch registree, first in the gameobject's 
					//components, then in its parents
					TouchRegistree hitRegistree 
						= objHit.GetComponent<TouchRegistree>();

					print ("User tapped on game object " + objHit.name);
					DebugPanel.LogText("User tapped on game object " + 
										objHit.name);

					// Falling back to parents lets a hit on a child graphic reach a registree
					// higher up.
					if (hitRegistree == null) {
						hitRegistree 
							= objHit.GetComponentInParent<TouchRegistree>();
						
						if (hitRegistree == null) continue;				
					}

					Debug.Log("Raycast hit a touch registree!");
					DebugPanel.LogText("Raycast hit a touch registree!");

					//If the hit touch registree is one that's in the game and
					//registered (as opposed to something that's just not in the 
					//game), then we can say that it hit properly and can pass on
					//touch data.
					if (touchRegistrees.Contains(hitRegistree)) {
						Debug.Log("Hit registree is active now!");
						DebugPanel.LogText("Hit registree is active now!");
						if (isMouseTouch) {
							mouseTouchRegistree = hitRegistree;
						}
						else {
							// The entry is only removed on Ended or Canceled, and an end missed while
							// no raycaster was set leaves it behind, so a new touch replaces it.
							activeRegistrees[fingerID] = hitRegistree;
						}

						// Touch data and the touched flag are set before OnTouchBegin, so the
						// override sees current state.
						hitRegistree.UpdateTouch(t);
						hitRegistree.SetTouched(true);
						hitRegistree.OnTouchBegin();

						break;
					}
				}
			}

		}

		//When the touch ends or ceases, update the touch registree (if there was
		//one associated with the current touch, and erase the record of the
		//association.
		else if (t.phase == TouchPhase.Canceled ||
		         t.phase == TouchPhase.Ended) {
			// Ended and Canceled are handled alike. The association is cleared only after
			// OnTouchEnd has run.
			if (isMouseTouch && mouseTouchRegistree != null) {
				mouseTouchRegistree.SetTouched(false);
				mouseTouchRegistree.OnTouchEnd();
				mouseTouchRegistree = null;
			}
			else if (!isMouseTouch && activeRegistrees.ContainsKey(fingerID)) {
				activeRegistrees[fingerID].SetTouched(false);
				activeRegistrees[fingerID].OnTouchEnd();
				activeRegistrees.Remove(fingerID);
			}
		}

		//When the touch is moving or continuing:
		//If the touch has an associated registree, update its touch data
		else {
			// Moved and Stationary both land here.
			if (isMouseTouch && mouseTouchRegistree != null) {
				mouseTouchRegistree.UpdateTouch(t);
				mouseTouchRegistree.OnTouchContinue();
			}
			else if (!isMouseTouch && activeRegistrees.ContainsKey(fingerID)) {
				activeRegistrees[fingerID].UpdateTouch(t);
				activeRegistrees[fingerID].OnTouchContinue();
			}
		}

	}

    //SETTERS ==========================================================
	public static void SetCurrentRaycaster(GraphicRaycaster gr) {
		// Static setters and registration dereference instance, so they throw before a TouchProxy
		// has run Awake.
		instance.currentRaycaster = gr;
	}

	public static void ClearCurrentRaycaster() {
		instance.currentRaycaster = null;
	}

	//REGISTER/UNREGISTER FOR TOUCH =====================================
	public static void RegisterToTouch(TouchRegistree tr) {
		instance.RegisterToTouch_Internal(tr);
	}

	private void RegisterToTouch_Internal(TouchRegistree tr) {
		// Registering twice is a no-op, and deregistering something not in the list is too.
		// Neither touches activeRegistrees or mouseTouchRegistree.
		if (!touchRegistrees.Contains(tr)) {
			touchRegistrees.Add(tr);
		}
	}

	public static void DeregisterFromTouch(TouchRegistree tr) {
		instance.DeregisterFromTouch_Internal(tr);
	}

	private void DeregisterFromTouch_Internal(TouchRegistree tr) {
		if (touchRegistrees.Contains(tr)) {
			touchRegistrees.Remove(tr);
		}
	}

}
