/*
 * Plain data for one call between two characters: who calls, who receives, how distorted the line
 * is and which colour modifiers are wanted, plus its progress and the panel showing it. A new
 * order starts UNPLACED with no panel.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class Order
{
    /// <summary>
    /// StringEnumConverter makes Json.NET read and write the character as its enum name rather than
    /// its number.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public CharacterEnum caller;

    [JsonConverter(typeof(StringEnumConverter))]
    public CharacterEnum recipient;

    public int distortionLevel;

    public bool wantsMagentaModifier;
    public bool wantsCyanModifier;
    public OrderState curState;
    public OrderPanel myPanel;

    /// <summary>
    /// magentaMod sets the magenta flag and cyanMod the cyan flag, in that order.
    /// </summary>
    public Order(CharacterEnum c, CharacterEnum r, int distLevel, bool magentaMod, bool cyanMod)
    {
        this.curState = OrderState.UNPLACED;
        this.recipient = r;
        this.caller = c;
        this.distortionLevel = distLevel;
        this.wantsMagentaModifier = magentaMod;
        this.wantsCyanModifier = cyanMod;
        this.myPanel = null;

        Debug.Log("order constructor");
    }
}
