using System;
using UnityEngine;

/// <summary>The icons of the auto-focused target: a monster, a fort, or a ship by its hull
/// (CaseIndex 1-20).</summary>
[Serializable]
public class AutoFocusIcons
{
	public Sprite MonsterIcon, FortIcon;
	public Sprite[] ShipIcons = new Sprite[21];
}
