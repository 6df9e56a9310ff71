using UnityEngine;

/// <summary>
/// One good of the goods list (TowarListLoad.Tovars); _SysIndex is its index there, the id the
/// inventory (ConfigPanel.Unvrs_item_Towar) and the network use.
/// </summary>
[System.Serializable]
public class Tovar
{
	public int _SysIndex;
	public string _ID;
	public AWE_global.SlotType _Type;
	// For SHIP goods: the hull index (ShipParams.CaseIndex) the good stands for.
	public int _UnvrsalSysIndex;
	// For cannonballs and cannons: range in AdvCnfg.DistanceEtalon units.
	public float _distance;
	// For artefacts: energy one use costs.
	public int _ArtefEnergyCost;
	// For cannonballs: damage of one ball to hull, sails and crew.
	public float _DmgCase, _DmgParus, _DmgTeam;
	public int _Price;
	public float _Mass;
	public Sprite spriteIcon;
}
