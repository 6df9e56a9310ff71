/// <summary>
/// Global game enums.
/// </summary>
public static class AWE_global
{
	/// <summary>The kind of a good (Tovar._Type) and of an equipment slot (EquipSlot_new.EquipType).</summary>
	public enum SlotType
	{
		Cargo,
		Canonballs,
		Canon,
		Spyglass,
		Pistol,
		Artefact,
		Flag,
		Fraction,
		SHIP,
		Team_Abordage,
		Team_Canon,
		Team_Parus,
		Team_wunded,
		Officer_Abordage,
		Officer_Canon,
		Officer_Parus
	}
}
