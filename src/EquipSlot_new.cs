using UnityEngine;

/// <summary>
/// One equipment slot of the config panel. A slot linked to itself (MyPerkLink_1/2 ==
/// Auto_InedxNumber) that is not an officer slot must be bought (BuyedPerkSlot).
/// </summary>
public class EquipSlot_new : MonoBehaviour
{
	public int Auto_InedxNumber;
	public AWE_global.SlotType EquipType;
	public int MyPerkLink_1 = -1;
	public int MyPerkLink_2 = -1;
	public bool BuyedPerkSlot = true;
}
