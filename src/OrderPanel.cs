/*
 * Shows an order's caller and recipient portraits on a UI panel and changes them between two
 * animator triggers. SetOrder and ClearPanel each start a timed coroutine that fires "ToUp", sets
 * or hides the images 0.7 seconds later, then fires "ToIdle" 0.5 seconds after that. myState
 * records whether the panel holds an order or is blank. A pending clear is stopped when a new
 * order arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class OrderPanel : MonoBehaviour
{
    public Order myOrder;
    private RectTransform myRect;

    private Animator anim;

    public Sprite[] callerSprites;
    public Sprite[] recipSprites;
    public Image callerImg;
    public Image recipImg;

    public PanelState myState;
    /// <summary>
    /// Handle of the last clear started by ClearPanel, kept so that SetOrder can stop it.
    /// </summary>
    private Coroutine clearCR;

    public enum PanelState {IN_USE_BY_ORDER, BLANK, ORDER_COMPLETED}
    

    // Start is called before the first frame update
    void Start()
    {
        myRect = GetComponent<RectTransform>();
        anim = GetComponent<Animator>();

        // Makes both portraits transparent so the panel starts with no order shown.
        FinalClear();
        myState = PanelState.BLANK;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetOrder(Order ord)
    {
        myOrder = ord;
        // A clear still running would blank the new order's state, so the new order replaces it.
        if (clearCR != null) StopCoroutine(clearCR);
        myState = PanelState.IN_USE_BY_ORDER;
        StartCoroutine(SwitchOrderGraphics_Coroutine());

    }

    public void ClearPanel()
    {
        clearCR = StartCoroutine(ClearPanel_Coroutine());
    }

    IEnumerator ClearPanel_Coroutine()
    {

        anim.SetTrigger("ToUp");

        // The images are hidden only after this delay, between the ToUp and ToIdle triggers.
        yield return new WaitForSeconds(0.7f);

        FinalClear();
        
        yield return new WaitForSeconds(0.5f);

        anim.SetTrigger("ToIdle");

        yield return new WaitForSeconds(0.5f);

        myState = PanelState.BLANK;
        yield return null;
    }

    IEnumerator SwitchOrderGraphics_Coroutine()
    {
        Debug.Log("started coroutine switch graphics order panel");
        anim.SetTrigger("ToUp");

        yield return new WaitForSeconds(0.7f);

        // myOrder is read here, 0.7 seconds after SetOrder, so if SetOrder runs again within that
        // time, this shows the newer order.
        SetImages(myOrder);

        
        yield return new WaitForSeconds(0.5f);

        anim.SetTrigger("ToIdle");

        yield return null;
    }

    private void SetImages(Order ord)
    {
        switch(ord.caller)
        {
            case CharacterEnum.NIXON:               
                callerImg.sprite = callerSprites[0];
                
                break;
            
            case CharacterEnum.REAGAN:
                callerImg.sprite = callerSprites[1];
                
                break;
            case CharacterEnum.LINCOLN:
                callerImg.sprite = callerSprites[2];
                break;
            case CharacterEnum.ROOSEVELT:
                callerImg.sprite = callerSprites[3];
                break;
            case CharacterEnum.JFK:
                callerImg.sprite = callerSprites[4];
                break;
        }
        callerImg.color = Color.white;

        // Recipients use their own array, so recipSprites needs six entries in this case order.
        switch(ord.recipient)
        {
            case CharacterEnum.STALIN:
                recipImg.sprite = recipSprites[0];
                break;
            case CharacterEnum.LENIN:
                recipImg.sprite = recipSprites[1];
                break;
            case CharacterEnum.PUTIN:
                recipImg.sprite = recipSprites[2];
                break;
            case CharacterEnum.RASPUTIN:
                recipImg.sprite = recipSprites[3];
                break;
            case CharacterEnum.GORBACHEV:
                recipImg.sprite = recipSprites[4];
                break;           
            case CharacterEnum.JFK:
                recipImg.sprite = recipSprites[5];
                break;
            
        }
        recipImg.color = Color.white;
    }

    /// <summary>
    /// Hides portraits through their alpha and leaves the sprites in place, so SetImages only has
    /// to set them back to white.
    /// </summary>
    public void FinalClear()
    {
        callerImg.color = Color.clear;
        recipImg.color = Color.clear;
        myState = PanelState.BLANK;
    }

    
}
