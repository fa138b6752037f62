/*
 * Moves call orders from a waiting queue onto the switchboard one at a time. Each frame, unless
 * the level is paused, the order at the head of the queue is placed only when both its characters
 * are FREE and OrderDisplayManager has an empty slot. Placing an order rings the phone, claims a
 * slot, marks both characters OCCUPIED and records the order as active; after a delay it spawns
 * the order's dot and may start a tutorial. ClearOrder reverses this bookkeeping, while the
 * success and failure lists are filled through their own methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OrderManager : MonoBehaviour
{
    public float orderInterval = 5f;
    public float timeBetweenRingAndSpawn = 1.5f;

    Queue<Order> upcomingOrders;
    Queue<Order> queuedOrders;

    
    List<Order> activeOrders;

    List<Order> failedOrders;
    List<Order> successfulOrders;

    OrderDisplayManager orderDisplayManager;
    AudioClip phoneRingClip;

    public Text debugText;

    public DotSpawner dotSpawner;

    public CharacterEnum[] charactersInLevel;
    /// <summary>
    /// Holds only the characters in charactersInLevel. Looking up any other character throws
    /// KeyNotFoundException, so every order must use characters listed there.
    /// </summary>
    Dictionary<CharacterEnum, AvailabilityState> talkerStates;

    public bool haveLost = false;

    public bool debugSkipTutorials = false;
    public TutorialFirstCall tutorialFirstCall;
    public TutorialDistortion tutorialDistortion;

    LevelManager levelManager;


    void Start()
    {
        this.levelManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();
        phoneRingClip = SoundClipManager.GetSoundClip("PhoneRing");
        upcomingOrders = new Queue<Order>();
        queuedOrders = new Queue<Order>();

        failedOrders = new List<Order>();
        successfulOrders = new List<Order>();
        activeOrders = new List<Order>();

        InitOccupiedDicts();

        orderDisplayManager = gameObject.GetComponent<OrderDisplayManager>();
    }

    void Update()
    {
        if (!LevelManager.levelPaused)
        {
            PlaceNextQueuedOrder();
        }

        // Runs every frame and clears debugText first, so any PrintOccupiedStatus output is
        // replaced on the next frame.
        PrintOrderListCounts();
    }

    public void PrintOccupiedStatus()
    {
        debugText.text = string.Empty;

        debugText.text += "Talker States:\n";

        // Reads ten fixed characters, so all ten must be in charactersInLevel.
        debugText.text += "JFK: " + talkerStates[CharacterEnum.JFK] + "\n";
        debugText.text += "Nixon: " + talkerStates[CharacterEnum.NIXON] + "\n";
        debugText.text += "Reagan: " + talkerStates[CharacterEnum.REAGAN] + "\n";

        debugText.text += "Lincoln: " + talkerStates[CharacterEnum.LINCOLN] + "\n";
        debugText.text += "Roosevelt: " + talkerStates[CharacterEnum.ROOSEVELT] + "\n";

        debugText.text += "Putin: " + talkerStates[CharacterEnum.PUTIN] + "\n";
        debugText.text += "Rasputin: " + talkerStates[CharacterEnum.RASPUTIN] + "\n";

        debugText.text += "Gorbachev: " + talkerStates[CharacterEnum.GORBACHEV] + "\n";
        debugText.text += "Lenin: " + talkerStates[CharacterEnum.LENIN] + "\n";
        debugText.text += "Stalin: " + talkerStates[CharacterEnum.STALIN] + "\n";

        debugText.text += "Has open panel: " + this.orderDisplayManager.HasOpenPanel() + "\n";

    }

    public void PrintOrderListCounts()
    {
        debugText.text = string.Empty;

        debugText.text += "Queued Orders: " + queuedOrders.Count + "\n";
        debugText.text += "Active Orders: " + activeOrders.Count + "\n";
        debugText.text += "Successful Orders: " + successfulOrders.Count + "\n";
        debugText.text += "Failed Orders: " + failedOrders.Count + "\n";
    }

    public void AddOrderToQueue(Order order)
    {
        queuedOrders.Enqueue(order);
    }

    private void AddWaitingOrder()
    {
        if (upcomingOrders.Count == 0)
        {
            Debug.Log("order list empty, not adding any more waiting orders");
            return;
        }
        // Moves one order from the upcoming queue to the queue that Update places from. An empty
        // upcoming queue is logged and left alone.
        queuedOrders.Enqueue(upcomingOrders.Dequeue());
    }

    private void InitOccupiedDicts()
    {
        talkerStates = new Dictionary<CharacterEnum, AvailabilityState>();

        foreach (CharacterEnum charEnum in charactersInLevel)
        {
            talkerStates.Add(charEnum, AvailabilityState.FREE);
        }
    }

    LevelData CreateHardcodedOrders()
    {
        LevelData ld = new LevelData();

        upcomingOrders.Enqueue(new Order(CharacterEnum.LINCOLN, CharacterEnum.RASPUTIN, 0, false, false));
        upcomingOrders.Enqueue(new Order(CharacterEnum.ROOSEVELT, CharacterEnum.STALIN, 0, false, false));
        upcomingOrders.Enqueue(new Order(CharacterEnum.JFK, CharacterEnum.LENIN, 0, false, true));
        
        upcomingOrders.Enqueue(new Order(CharacterEnum.NIXON, CharacterEnum.RASPUTIN, 1, true, false));
        upcomingOrders.Enqueue(new Order(CharacterEnum.REAGAN, CharacterEnum.GORBACHEV, 2, false, false));
        upcomingOrders.Enqueue(new Order(CharacterEnum.ROOSEVELT, CharacterEnum.PUTIN, 1, false, false));
        upcomingOrders.Enqueue(new Order(CharacterEnum.NIXON, CharacterEnum.GORBACHEV, 3, false, false));
        upcomingOrders.Enqueue(new Order(CharacterEnum.REAGAN, CharacterEnum.STALIN, 1, false, true));

        
        // ToArray copies the queue in order without dequeuing, so the orders stay queued and each
        // one becomes one CallEvent. The eight orders above give eight events.
        Order[] rawOrders = upcomingOrders.ToArray();
        ld.levelEvents = new LevelEvent[rawOrders.Length];
        for(int i = 0; i < rawOrders.Length; i++)
        {
            CallEvent ce = new CallEvent();
            ce.callOrder = rawOrders[i];
            ld.levelEvents[i] = ce;
        }

        return ld;
    }

    public void PlaceNextQueuedOrder()
    {
        if (queuedOrders.Count == 0) return;

        // Only the head order is checked, so an order whose characters are busy holds back every
        // order behind it, even ones whose characters are free.
        if (QueuedOrderCharactersAvailable() && orderDisplayManager.HasOpenPanel())
        {
            Debug.Log("found open panel and checked that characters are available");
            // The order is dequeued before the coroutine starts, and the coroutine runs at once up
            // to its first wait. So when SetOrder finds a slot, the slot and the character states
            // are claimed in this same frame, and the next Update cannot place a clashing order.
            StartCoroutine(PlaceOrder(queuedOrders.Dequeue()));
        }
    }

    public bool QueuedOrderCharactersAvailable()
    {
        // Peek throws on an empty queue; PlaceNextQueuedOrder checks the count before calling
        // this.
        if (this.talkerStates[queuedOrders.Peek().caller] == AvailabilityState.FREE
            && this.talkerStates[queuedOrders.Peek().recipient] == AvailabilityState.FREE)
        {
            return true;
        }
        return false;
    }

    public void ClearOrder(Order order)
    {
        Debug.Log("freeUpTalkers");

        // Frees both characters and the display slot, but does not change curState or add the
        // order to the success or failure lists.
        this.talkerStates[order.caller] = AvailabilityState.FREE;
        this.talkerStates[order.recipient] = AvailabilityState.FREE;

        orderDisplayManager.ClearOrder(order);

        RemoveOrderFromActiveOrdersList(order);
    }

    IEnumerator PlaceOrder(Order ord)
    {
        SoundEffectPlayer.PlaySound(phoneRingClip, .5f);

        var orderCSP = orderDisplayManager.SetOrder(ord);

        if (orderCSP == null)
        {
            Debug.Log("Problem: new order's CSP was null!");
            yield return null;
        }

        talkerStates[ord.caller] = AvailabilityState.OCCUPIED;
        talkerStates[ord.recipient] = AvailabilityState.OCCUPIED;

        ord.curState = OrderState.ACTIVE;
        PutOrderInActiveOrdersList(ord);

        // The wait is scaled by gameSpeedMultiplier and also counts at that rate, so the real gap
        // stays timeBetweenRingAndSpawn at any game speed, as event times do in LevelManager.
        yield return TimeTools.WaitForSeconds_FramerateIndependent(timeBetweenRingAndSpawn * GlobalGameSettings.gameSpeedMultiplier, true, true);
        while (LevelManager.levelPaused) // this ensures that the dot is not visible to the players while the level is paused.
        {
            yield return new WaitForSeconds(.01f);
        }
        GameObject dot = dotSpawner.SpawnDot(orderCSP);

        if (!debugSkipTutorials)
        {
            // The first-call tutorial takes priority: a basic order starts it. Only an order with
            // distortion level exactly 1 starts the distortion tutorial.
            if (tutorialFirstCall != null && OrderIsBasicCall(ord))
            {
                this.tutorialFirstCall.RunTutorial();
            }
            else if (tutorialDistortion != null && ord.distortionLevel == 1)
            {
                this.tutorialDistortion.RunTutorial();
            }
        }



        yield return null;
    }

    private bool OrderIsBasicCall(Order order)
    {
        // Basic means no cyan or magenta modifier and no distortion. For example, Lincoln to
        // Rasputin at level 0 qualifies, but JFK to Lenin with the cyan flag does not.
        return !order.wantsCyanModifier && !order.wantsMagentaModifier && order.distortionLevel == 0;
    }

    void PutOrderInActiveOrdersList(Order ord)
    {
        activeOrders.Add(ord);
    }

    void RemoveOrderFromActiveOrdersList(Order ord)
    {
        activeOrders.Remove(ord);
    }

    public void AddOrderToSuccessfulList(Order ord)
    {
        successfulOrders.Add(ord);
    }

    public void AddOrderToFailedList(Order ord)
    {
        failedOrders.Add(ord);
    }

    public void GetQueuedOrders(out Queue<Order> output)
    {
        // Hands out the live queue, not a copy, so changes made through it alter which orders get
        // placed.
        output = this.queuedOrders;
    }

    public int GetActiveOrderCount()
    {
        return this.activeOrders.Count;
    }

}
