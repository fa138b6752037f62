/*
 * Assigns orders to a fixed list of character slots and tracks whether any slot is still empty, so
 * orders can be held back until a slot frees up.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrderDisplayManager : MonoBehaviour
{
    public List<CharacterSlotPair> characterSlotPairs;

    /// <summary>
    /// Starts true before any slot is checked. It is recomputed on each SetOrder and set true on
    /// each ClearOrder.
    /// </summary>
    bool hasOpenPanel = true;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public bool HasOpenPanel()
    {
        return hasOpenPanel;
    }

    public CharacterSlotPair SetOrder(Order order)
    {
        if (!hasOpenPanel)
        {
            Debug.Log("Problem: OrderDisplayManager::SetOrder() was called without an open panel!");
            return null;
        }

        // Fills the first empty slot. For example, with three slots and slot 0 taken, the order
        // goes to slot 1, and hasOpenPanel stays true because slot 2 is still empty.
        for (int i = 0; i < characterSlotPairs.Count; i++)
        {
            if (characterSlotPairs[i].GetCurrentOrder() == null)
            {
                characterSlotPairs[i].SetNewOrder(order);
                bool anyOpen = false;
                for (int j = 0; j < characterSlotPairs.Count; j++)
                {
                    if (j != i && characterSlotPairs[j].GetCurrentOrder() == null)
                    {
                        anyOpen = true;
                    }
                }
                this.hasOpenPanel = anyOpen;
                return characterSlotPairs[i];
            }
        }

        return null;
    }

    public void ClearOrder(Order order)
    {
        foreach (var csp in characterSlotPairs)
        {
            // Matches by reference, so only that same Order instance is cleared.
            if (csp.GetCurrentOrder() == order)
            {
                csp.ClearOrder();
                this.hasOpenPanel = true;
            }
        }
    }
}
