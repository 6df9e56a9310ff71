/// <summary>
/// One ship type of a ship list (ShipListLoader): hull index, strength, sailing and gunnery values
/// and the two kinds of cannonballs it carries (its trophy ammunition).
/// </summary>
[System.Serializable]
public class ShipParams
{
	public string ID;
	// Index in the player's list, or -(index)-1 in the enemies' list (as the network sends it).
	public int MyArrayNumber;
	// Hull index 1..20 (H_Core.ARR_case_HP[CaseIndex-1]).
	public int CaseIndex;
	public int HP_case;
	public int HP_parus;
	public int HP_team;
	// Sailing speed factor (1 = normal), turning, reload time in seconds, gun range (Tovar._distance units).
	public float Speed;
	public float Maneur;
	public float ReloadSpeed;
	public float Distance;
	public int Canons;
	public float Capacity;
	public int ArtefactsLimit;
	public Tovar Amunition_case;
	public Tovar Amunition_paru;
}
