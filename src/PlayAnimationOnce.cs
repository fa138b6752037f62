/*
 * Removes its GameObject once the first clip of its Animator controller has had time to play,
 * measured in scaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayAnimationOnce : MonoBehaviour
{
    private Animator anim;
    
    void Awake()
    {
        anim = GetComponent<Animator>();
        // Uses only the first clip's length; a controller with no clips throws here.
        float animLength = anim.runtimeAnimatorController.animationClips[0].length;
        StartCoroutine(WaitThenDie(animLength));
    }

    IEnumerator WaitThenDie(float duration)
    {
        yield return new WaitForSeconds(duration);
        Destroy(this.gameObject);
    }

    void Update()
    {
        
    }
}
