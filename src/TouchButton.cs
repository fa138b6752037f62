/*
 * Registers with TouchProxy on Start and invokes its UnityEvent when a touch that began on it ends
 * or is canceled.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TouchButton : TouchRegistree
{
	public UnityEvent onTapEvent;

	private void Start() {
		RegisterForTouchNotifs();
	}

	private void Update() {

	}

	public override void OnTouchBegin() {
	}

	public override void OnTouchContinue() {

	}

	public override void OnTouchEnd() {
		onTapEvent.Invoke();
		Debug.Log("onTapevent.invoke()");
	}
}
