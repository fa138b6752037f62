using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each treated call spends one charge. At zero, the transistor goes inactive for fullRechargeTime,
/// then refills all charges.
/// </summary>
public class Transistor : MonoBehaviour {
    //INSPECTOR MEMBERS ==================================
    public Animator[] chargeLights;
    public ConnectorHole connectorHole1;
    public ConnectorHole connectorHole2;

    public float fullRechargeTime;
	public int maxCharges;

	public Text debugText;
	
    //PRIVATE MEMBERS ========================================
	private int curCharges;
	private bool isCharging;

	//CALLBACKS =============================================
    private void Start() {
	    // Lights are indexed from curCharges - 1 down to 0, so chargeLights needs at least
	    // maxCharges entries.
	    curCharges = maxCharges;
    }

    private void Update() {
	    if (isCharging) {
		    debugText.text = "Charging...";
	    }
	    else {
		    debugText.text = "Charged!";
	    }
    }

    //MEAT AND POTATOES =====================================

    //IS ACTIVE returns true if it can process a call, false otherwise.
    public bool IsActive() {
	    return !isCharging;
    }

    public void TreatCall(CallDot cd) {
	    //EXIT guard: 1) only do stuff if NOT charging
	    //2) Only do this if the call still needs cleaning
	    if (!isCharging) {
		    // A call with no distortion left passes through without costing a charge.
		    if (!cd.DistortionIsGone()) {
			    SoundEffectPlayer.PlaySound(
				    SoundClipManager.GetSoundClip("CallCure"));
			    cd.DecreaseDistortion();
			    // Decrement before indexing: with maxCharges 3, the first use turns off light 2
			    // and the last turns off light 0.
			    curCharges--;
			    chargeLights[curCharges].SetTrigger("LightOff");
			    if (curCharges == 0) {
				    StartCoroutine(DoFullCharge());
			    }
		    }
	    }
    }

    private IEnumerator DoFullCharge() {
	    //Wait for most of the time
	    isCharging = true;
	    // isCharging is already set, so TreatCall and IsActive refuse calls for the whole
	    // recharge. The three waits sum to fullRechargeTime: at 10, that is 7 s dark, 2 s slow
	    // flicker and 1 s fast. Below 3, the first wait still lasts a frame, so the total is about
	    // 3 s. All waits stop while the level is paused.
	    yield return TimeTools.WaitForSeconds_FramerateIndependent(
		    fullRechargeTime - 3.0f, true);

	    //Signal to start flashing - take 2 seconds.
	    foreach (Animator chargeLight in chargeLights) {
		    chargeLight.SetTrigger("LightFlickerSlow");
	    }
	    yield return TimeTools.WaitForSeconds_FramerateIndependent(2.0f, true);

		//Signal to start flashing - take 1 seconds.
		foreach (Animator chargeLight in chargeLights) {
			chargeLight.SetTrigger("LightFlickerFast");
		}
		yield return TimeTools.WaitForSeconds_FramerateIndependent(1.0f, true);

	    //Signal full charge
		foreach (Animator chargeLight in chargeLights) {
			chargeLight.SetTrigger("LightOn");
		}

	    // The charges refill only after the lights are switched back on.
	    curCharges = maxCharges;
		isCharging = false;
	    yield return null;
    }
}
