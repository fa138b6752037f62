using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TVScreenManager : MonoBehaviour
{
    private CutsceneManager cutsceneManager;

    void Start()
    {
        //Cache some scene manager ref.
        cutsceneManager = GetComponent<CutsceneManager>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Yields one frame and returns without using the event.
    /// </summary>
    public IEnumerator ExecuteTVScreenEvent(TVScreenEvent tve)
    {
        yield return null;
    }
}
