using UnityEngine;

// Instances of this class can be touched and will receive notice when that
// happens.  Inherit from it to do something if you get touched.
public abstract class TouchRegistree : MonoBehaviour 
{
	//MEMBERS ================================================
	protected bool beingTouched;
	/// <summary>
	/// Holds the latest touch from the proxy. It is updated before OnTouchBegin and OnTouchContinue
	/// but not before OnTouchEnd, so there it still holds the last Began or Moved data.
	/// </summary>
	protected Touch myTouchInput;

	//GENERAL CALLBACK/MESSAGE FUNCTIONS ======================
	public void OnDestroy() {
		// Removes this object from the proxy's list when destroyed. The call goes through
		// TouchProxy.instance, which must still exist.
		DeregisterFromTouchNotifs();
	}
	
	// TOUCH FUNCTIONALITY =====================================
	// These functions are meant to be called when there is a Touch event that 
	// occurs to this touch registree
	public abstract void OnTouchBegin();
	public abstract void OnTouchContinue();
	public abstract void OnTouchEnd();
	
	// HELPER FUNCTIONS ========================================
	// Call these to register or deregister for touch using the TouchProxy
	// singleton.
	public void RegisterForTouchNotifs() {
		TouchProxy.RegisterToTouch (this);
	}

	public void DeregisterFromTouchNotifs() {
		TouchProxy.DeregisterFromTouch (this);
		// Clears the flag so a deregistered object does not stay marked as touched.
		beingTouched = false;
	}

	public void SetTouched(bool b) {
		this.beingTouched = b;
	}
    
	public void UpdateTouch(Touch myNewTouch) {
		this.myTouchInput = myNewTouch;
	}
}
