using UnityEngine;

/// <summary>
/// One display slot of OrderDisplayManager, showing its order on its panel.
/// </summary>
public class CharacterSlotPair : MonoBehaviour
{
    public OrderPanel orderPanel;

    private Order currentOrder;

    public void SetNewOrder(Order order)
    {
        currentOrder = order;
        order.myPanel = orderPanel;
        orderPanel.SetOrder(order);
    }

    public void ClearOrder()
    {
        orderPanel.ClearPanel();
        currentOrder = null;
    }

    public Order GetCurrentOrder()
    {
        return currentOrder;
    }
}
