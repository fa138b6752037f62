/*
 * Click handler for one page: it plays the page sound, shows the next page if one is set, and
 * hides this page one second later in scaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PageTurn : MonoBehaviour
{
    public GameObject next;
    private AudioSource aud;

    void Start()
    {
        aud = GetComponent<AudioSource>();
    }

    void Update()
    {
        
    }

    public void MyMouseDown(int i)
    {
        Debug.Log("down");
        aud.Play();
        if (next != null)
        {
            next.SetActive(true);
        }

        StartCoroutine(WaitThenDie());
        
    }

    IEnumerator WaitThenDie()
    {
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }


}
