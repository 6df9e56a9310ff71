/*
 * Handles the player's weapon state, pistol choice, damage intake and ground placement, plus gate
 * opening and tree-placement helpers. Ground height comes from one of three sources, chosen by
 * mode: a terrain sample with an optional pier raycast in free explore, per-hull deck profiles
 * while boarding, and a fixed stepped profile along z scaled by Explore.Scaler otherwise. The
 * methods share state such as Weapon, AIM, Block, showRapire and UI_HP. EquipToggle refuses to
 * toggle unless showRapire is 0, and then sets it to 1. DamagePlayer likewise applies nothing
 * while showRapire is nonzero.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UIExtentions;

public partial class Explore : MonoBehaviour
{
	/// <summary>
	/// Toggles only when no attack, block or aim is under way and showRapire is 0. The sound
	/// matches the new state. Both outcomes set showRapire to 1, so a second toggle is refused
	/// until other code brings showRapire back to 0.
	/// </summary>
	public void EquipToggle()
	{
		if (Explore.Attack == 0f && !this.Block && !this.AIM && this.showRapire == 0f)
		{
			if (!this.Weapon)
			{
				this.Weapon = true;
				H_Sound_Music.PlayClipAt(Explore.Singletone.Equip, Explore.Singletone.Personague.position, 0.8f, 0.05f, 0.5f);
			}
			else
			{
				this.Weapon = false;
				H_Sound_Music.PlayClipAt(Explore.Singletone.UnEquip, Explore.Singletone.Personague.position, 0.8f, 0.05f, 0.5f);
			}
			// This is tested after the flip, so this block runs when equipping and the next one
			// when unequipping.
			if (this.Weapon)
			{
				// Track 17 or 18 is picked at random, and only when PlayIt is -1 and boarding mode
				// is off. A track that is already playing is left alone.
				if (H_Sound_Music.singletone.PlayIt == -1 && !Explore.AbordageMode)
				{
					if (UnityEngine.Random.value > 0.5f)
					{
						H_Sound_Music.playTrack(17);
					}
					else
					{
						H_Sound_Music.playTrack(18);
					}
				}
				this.showRapire = 1f;
				// The shoot button appears only if a pistol was chosen. The block and hit buttons
				// are hidden on both equip and unequip.
				this.UI_Shoot.gameObject.SetActive(Explore.PistolSelected != null);
				this.UI_block.SetActive(false);
				this.UI_hit.SetActive(false);
				this.UI_hitL.SetActive(false);
			}
			// Unequipping cancels any aim: shoot timer, IK weight, aim weight and micro reload
			// drop to 0, and the field of view returns to 57.
			if (!this.Weapon)
			{
				if (this.FREE_EXPLORE)
				{
					H_Sound_Music.playTrack(-1);
				}
				this.showRapire = 1f;
				Explore.MinShootTimer = 0f;
				this.AIM_breaked = true;
				IK_hand.WeightIK = 0f;
				Explore.showAimWeight = 0f;
				this.AIM = false;
				Explore.MicroReload = 0f;
				H_camera.CurCamera.GetComponent<Camera>().fieldOfView = 57f;
				this.UI_Shoot.gameObject.SetActive(false);
				this.UI_block.SetActive(false);
				this.UI_hit.SetActive(false);
				this.UI_hitL.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Stores the choice, closes and empties the pistol panel, restores the combat HUD and locks
	/// the cursor. choose may be null; the shoot button and icon code below handle that case.
	/// </summary>
	public void SelectPistol(PistolData choose)
	{
		Explore.PistolSelected = choose;
		this.UI_PistolsPanel.gameObject.SetActive(false);
		this.UI_PistolsPanel.DestroyChildren();
		for (int i = 0; i < this.UI_HideShow.Length; i++)
		{
			this.UI_HideShow[i].SetActive(true);
		}
		this.SwitchPers.SetActive(false);
		// The cannon volley button is shown only outside boarding mode.
		this.UI_CanonZalp.gameObject.SetActive(!Explore.AbordageMode);
		this.UI_HPbarShadow.SetActive(true);
		this.UI_HPbar.SetActive(true);
		this.UI_Target.gameObject.SetActive(true);
		// Sets the same AIM_breaked flag that EquipToggle and DamagePlayer set when they cancel
		// aiming.
		if (this.AIM)
		{
			this.AIM_breaked = true;
		}
		// Resets the reload fill to full, so the shoot indicator starts ready for the new pistol.
		this.UI_ShootReload.fillAmount = 1f;
		this.UI_Shoot.gameObject.SetActive(Explore.PistolSelected != null);
		if (!this.Weapon)
		{
			this.UI_block.SetActive(false);
			this.UI_hit.SetActive(false);
			this.UI_hitL.SetActive(false);
		}
		if (Explore.PistolSelected != null)
		{
			// This is reached only for a non-null pick, so a null choice keeps the previous icon
			// on a hidden button.
			this.UI_ShootIcon.sprite = Explore.PistolSelected.Icon;
		}
		H_input.Hide_Cursor();
		Cursor.lockState = CursorLockMode.Locked;
		// The loop starts at 2, so FoliageReactOnIt entries 0 and 1 keep whatever state they had.
		for (int k = 2; k < this.FoliageReactOnIt.Length; k++)
		{
			this.FoliageReactOnIt[k].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Returns a copy of what with y set to the terrain height minus 15.89929 (15.7 + 0.19929),
	/// plus offset. Example: a sample of 20 gives 4.10071; a pier hit at y 4.5 raises it to 4.5,
	/// and offset 0.01 makes 4.51. The caller's vector is a struct passed by value and is not
	/// changed.
	/// </summary>
	public Vector3 SetZcoordTerra(Vector3 what, Terrain terr, float offset = 0f, bool CheckPirs = false)
	{
		float height = terr.SampleHeight(what) - 15.7f - 0.19929f;
		// The pier check runs only when requested and when the nearest terrain initer is a town.
		if (CheckPirs && TerrianIniterDet.Nearest != null && TerrianIniterDet.Nearest.Town)
		{
			// The ray starts 20 above the point and is 40 long, so it covers 20 above to 20 below,
			// limited to the PirsTown layer mask. Only a hit above the terrain height replaces it,
			// so a surface below the ground is ignored.
			Vector3 origin = what + Vector3.up * 20f;
			RaycastHit pierHit;
			if (Physics.Raycast(origin, Vector3.down, out pierHit, 40f, this.PirsTown))
			{
				origin = pierHit.point;
				if (origin.y > height)
				{
					height = origin.y;
				}
			}
		}
		what.y = height + offset;
		return what;
	}

	/// <summary>
	/// Moves the transform in place, with the branch chosen by mode. In free explore with no
	/// ConnectedToTerrian, the transform is left untouched.
	/// </summary>
	public void SetZcoord(Transform what, float offset = 0f, bool CheckPirs = false)
	{
		if (this.FREE_EXPLORE)
		{
			if (this.ConnectedToTerrian != null)
			{
				Vector3 position = what.position;
				// Uses the same height formula and pier rule as SetZcoordTerra, but reads the
				// transform's position and ConnectedToTerrian.
				float height = this.ConnectedToTerrian.SampleHeight(position) - 15.7f - 0.19929f;
				if (CheckPirs && TerrianIniterDet.Nearest != null && TerrianIniterDet.Nearest.Town)
				{
					Vector3 origin = what.position + Vector3.up * 20f;
					RaycastHit pierHit;
					if (Physics.Raycast(origin, Vector3.down, out pierHit, 40f, this.PirsTown))
					{
						origin = pierHit.point;
						if (origin.y > height)
						{
							height = origin.y;
						}
					}
				}
				position.y = height + offset;
				what.position = position;
				return;
			}
		}
		else if (Explore.AbordageMode)
		{
			// While boarding, heights come from the position relative to the player's ship.
			Vector3 fromShip = what.position - T_Core.MyShip.transform.position;
			float height = 0.2293f;
			int caseIndex = T_Core.MyShip.CaseIndex;
			// Points with x below BoardingSizer's local x read the boarded ship's profile with z
			// mirrored. The same z table therefore serves the other hull seen from the opposite
			// side.
			if (fromShip.x < T_Core.MyShip.BoardingSizer.transform.localPosition.x)
			{
				caseIndex = T_Core.MyShip.UnderAbordage.CaseIndex;
				fromShip.z = -fromShip.z;
			}
			// Each case index has its own deck profile: linear ramps between z bounds and flat
			// heights past them. height stays at its 0.2293 default where nothing matches. For case
			// 2, z = 0.32 gives 0.2293 + 1.4763942 * 0.025 ≈ 0.2662.
			if (caseIndex == 2)
			{
				if (fromShip.z >= 0.295f && fromShip.z <= 0.3416f)
				{
					height = 0.2293f + 1.4763942f * (fromShip.z - 0.295f);
				}
				else if (fromShip.z > 0.3416f)
				{
					height = 0.295f;
				}
			}
			else if (caseIndex == 3)
			{
				float deck = 0.2293f;
				float posLevel = 0.298f;
				float posRampStart = 0.287f;
				float posRampEnd = 0.3545f;
				if (fromShip.z >= posRampStart && fromShip.z <= posRampEnd)
				{
					height = deck + (posLevel - deck) / (posRampEnd - posRampStart) * (fromShip.z - posRampStart);
				}
				else if (fromShip.z > posRampEnd)
				{
					height = posLevel;
				}
			}
			else if (caseIndex == 4)
			{
				float deck = 0.2303f;
				float posLevel = 0.294f;
				float posRampStart = 0.318f;
				float posRampEnd = 0.3832f;
				if (fromShip.z >= posRampStart && fromShip.z <= posRampEnd)
				{
					height = deck + (posLevel - deck) / (posRampEnd - posRampStart) * (fromShip.z - posRampStart);
				}
				else if (fromShip.z > posRampEnd)
				{
					height = posLevel;
				}
			}
			else if (caseIndex == 5)
			{
				float deck = 0.229f;
				float posLevel = 0.297f;
				float negLevel = 0.275f;
				float posRampStart = 0.3175f;
				float posRampEnd = 0.3879f;
				float negRampStart = -0.3303f;
				float negRampEnd = -0.3802f;
				if (fromShip.z >= posRampStart && fromShip.z <= posRampEnd)
				{
					height = deck + (posLevel - deck) / (posRampEnd - posRampStart) * (fromShip.z - posRampStart);
				}
				else if (fromShip.z >= negRampEnd && fromShip.z <= negRampStart)
				{
					height = deck + (negLevel - deck) / (negRampEnd - negRampStart) * (fromShip.z - negRampStart);
				}
				else if (fromShip.z > posRampEnd)
				{
					height = posLevel;
				}
				else if (fromShip.z < negRampEnd)
				{
					height = negLevel;
				}
			}
			else if (caseIndex == 6)
			{
				float deck = 0.2285f;
				float posLevel1 = 0.305f;
				float negLevel = 0.28f;
				float posLevel2 = 0.354f;
				float posRamp1Start = 0.3384f;
				float posRamp1End = 0.4153f;
				float posRamp2Start = 0.5547f;
				float posRamp2End = 0.6091f;
				float negRampStart = -0.4153f;
				float negRampEnd = -0.4719f;
				// Range tests come first. The later ">" tests therefore only see z outside every
				// ramp and are ordered from farthest out. Example: z = 0.5 misses all ramps, fails
				// z > 0.5547, passes z > 0.4153, and gets 0.305.
				if (fromShip.z >= posRamp1Start && fromShip.z <= posRamp1End)
				{
					height = deck + (posLevel1 - deck) / (posRamp1End - posRamp1Start) * (fromShip.z - posRamp1Start);
				}
				else if (fromShip.z >= posRamp2Start && fromShip.z <= posRamp2End)
				{
					height = posLevel1 + (posLevel2 - posLevel1) / (posRamp2End - posRamp2Start) * (fromShip.z - posRamp2Start);
				}
				else if (fromShip.z >= negRampEnd && fromShip.z <= negRampStart)
				{
					height = deck + (negLevel - deck) / (negRampEnd - negRampStart) * (fromShip.z - negRampStart);
				}
				else if (fromShip.z > posRamp2Start)
				{
					height = posLevel2;
				}
				else if (fromShip.z > posRamp1End)
				{
					height = posLevel1;
				}
				else if (fromShip.z < negRampEnd)
				{
					height = negLevel;
				}
			}
			else if (caseIndex == 7)
			{
				float deck = 0.2293f;
				float posLevel1 = 0.313f;
				float negLevel = 0.2889f;
				float posLevel2 = 0.366f;
				float posRamp1Start = 0.502f;
				float posRamp1End = 0.597f;
				float posRamp2Start = 0.728f;
				float posRamp2End = 0.797f;
				float negRampStart = -0.4727f;
				float negRampEnd = -0.54f;
				if (fromShip.z >= posRamp1Start && fromShip.z <= posRamp1End)
				{
					height = deck + (posLevel1 - deck) / (posRamp1End - posRamp1Start) * (fromShip.z - posRamp1Start);
				}
				else if (fromShip.z >= posRamp2Start && fromShip.z <= posRamp2End)
				{
					height = posLevel1 + (posLevel2 - posLevel1) / (posRamp2End - posRamp2Start) * (fromShip.z - posRamp2Start);
				}
				else if (fromShip.z >= negRampEnd && fromShip.z <= negRampStart)
				{
					height = deck + (negLevel - deck) / (negRampEnd - negRampStart) * (fromShip.z - negRampStart);
				}
				else if (fromShip.z > posRamp2Start)
				{
					height = posLevel2;
				}
				else if (fromShip.z > posRamp1End)
				{
					height = posLevel1;
				}
				else if (fromShip.z < negRampEnd)
				{
					height = negLevel;
				}
			}
			else if (caseIndex == 8)
			{
				float deck = 0.2293f;
				float posLevel1 = 0.316f;
				float negLevel = 0.2913f;
				float posLevel2 = 0.3707f;
				float posRamp1Start = 0.4949f;
				float posRamp1End = 0.5848f;
				float posRamp2Start = 0.7226f;
				float posRamp2End = 0.7986f;
				float negRampStart = -0.4992f;
				float negRampEnd = -0.5679f;
				if (fromShip.z >= posRamp1Start && fromShip.z <= posRamp1End)
				{
					height = deck + (posLevel1 - deck) / (posRamp1End - posRamp1Start) * (fromShip.z - posRamp1Start);
				}
				else if (fromShip.z >= posRamp2Start && fromShip.z <= posRamp2End)
				{
					height = posLevel1 + (posLevel2 - posLevel1) / (posRamp2End - posRamp2Start) * (fromShip.z - posRamp2Start);
				}
				else if (fromShip.z >= negRampEnd && fromShip.z <= negRampStart)
				{
					height = deck + (negLevel - deck) / (negRampEnd - negRampStart) * (fromShip.z - negRampStart);
				}
				else if (fromShip.z > posRamp2Start)
				{
					height = posLevel2;
				}
				else if (fromShip.z > posRamp1End)
				{
					height = posLevel1;
				}
				else if (fromShip.z < negRampEnd)
				{
					height = negLevel;
				}
			}
			else if (caseIndex == 10)
			{
				float deck = 0.2263f;
				float posLevel1 = 0.313f;
				float negLevel = 0.313f;
				float posLevel2 = 0.3511f;
				float posLevel3 = 0.4294f;
				float posLevel4 = 0.4433f;
				float posRamp1Start = -0.0342f;
				float posRamp1End = 0.0388f;
				float posRamp2Start = 0.4271f;
				float posRamp2End = 0.4627f;
				float posRamp3Start = 0.5208f;
				float posRamp3End = 0.5862f;
				float posRamp4End = 0.8243f;
				float negRampStart = -0.3286f;
				float negRampEnd = -0.4022f;
				// Ramp 1 spans -0.0342 to 0.0388 across the centre line. Ramp 4 starts where ramp
				// 3 ends, so z from 0.5862 to 0.8243 rises from 0.4294 to 0.4433. Between -0.3286
				// and -0.0342 the 0.2293 default holds.
				if (fromShip.z >= posRamp1Start && fromShip.z <= posRamp1End)
				{
					height = deck + (posLevel1 - deck) / (posRamp1End - posRamp1Start) * (fromShip.z - posRamp1Start);
				}
				else if (fromShip.z >= posRamp2Start && fromShip.z <= posRamp2End)
				{
					height = posLevel1 + (posLevel2 - posLevel1) / (posRamp2End - posRamp2Start) * (fromShip.z - posRamp2Start);
				}
				else if (fromShip.z >= posRamp3Start && fromShip.z <= posRamp3End)
				{
					height = posLevel2 + (posLevel3 - posLevel2) / (posRamp3End - posRamp3Start) * (fromShip.z - posRamp3Start);
				}
				else if (fromShip.z >= posRamp3End && fromShip.z <= posRamp4End)
				{
					height = posLevel3 + (posLevel4 - posLevel3) / (posRamp4End - posRamp3End) * (fromShip.z - posRamp3End);
				}
				else if (fromShip.z >= negRampEnd && fromShip.z <= negRampStart)
				{
					height = deck + (negLevel - deck) / (negRampEnd - negRampStart) * (fromShip.z - negRampStart);
				}
				else if (fromShip.z > posRamp2Start)
				{
					height = posLevel2;
				}
				else if (fromShip.z > posRamp1End)
				{
					height = posLevel1;
				}
				else if (fromShip.z < negRampEnd)
				{
					height = negLevel;
				}
			}
			else if (caseIndex == 11)
			{
				float deck = 0.2293f;
				float posLevel1 = 0.2417f;
				float negLevel = 0.2461f;
				float posLevel2 = 0.3079f;
				float posRamp1Start = 0.006f;
				float posRamp1End = 0.0165f;
				float posRamp2Start = 0.2622f;
				float posRamp2End = 0.2924f;
				float negRampStart = -0.3673f;
				float negRampEnd = -0.4654f;
				if (fromShip.z >= posRamp1Start && fromShip.z <= posRamp1End)
				{
					height = deck + (posLevel1 - deck) / (posRamp1End - posRamp1Start) * (fromShip.z - posRamp1Start);
				}
				else if (fromShip.z >= posRamp2Start && fromShip.z <= posRamp2End)
				{
					height = posLevel1 + (posLevel2 - posLevel1) / (posRamp2End - posRamp2Start) * (fromShip.z - posRamp2Start);
				}
				else if (fromShip.z >= negRampEnd && fromShip.z <= negRampStart)
				{
					height = deck + (negLevel - deck) / (negRampEnd - negRampStart) * (fromShip.z - negRampStart);
				}
				else if (fromShip.z > posRamp2Start)
				{
					height = posLevel2;
				}
				else if (fromShip.z > posRamp1End)
				{
					height = posLevel1;
				}
				else if (fromShip.z < negRampEnd)
				{
					height = negLevel;
				}
			}
			else if (caseIndex == 12)
			{
				float deck = 0.2293f;
				float posLevel = 0.3155f;
				float negLevel1 = 0.2869f;
				float negLevel2 = 0.3213f;
				float posRampStart = 0.187f;
				float posRampEnd = 0.3196f;
				float negRamp1Start = -0.0302f;
				float negRamp1End = -0.5066f;
				float negRamp2Start = -0.5066f;
				float negRamp2End = -0.7143f;
				// The negative side chains two ramps that meet at -0.5066. Example: z = -0.2684
				// lies halfway along ramp 1 and gives 0.2293 + 0.0576 * 0.5 = 0.2581.
				if (fromShip.z >= posRampStart && fromShip.z <= posRampEnd)
				{
					height = deck + (posLevel - deck) / (posRampEnd - posRampStart) * (fromShip.z - posRampStart);
				}
				else if (fromShip.z >= negRamp1End && fromShip.z <= negRamp1Start)
				{
					height = deck + (negLevel1 - deck) / (negRamp1End - negRamp1Start) * (fromShip.z - negRamp1Start);
				}
				else if (fromShip.z <= negRamp2Start)
				{
					height = negLevel1 + (negLevel2 - negLevel1) / (negRamp2End - negRamp2Start) * (fromShip.z - negRamp2Start);
				}
				else if (fromShip.z > posRampEnd)
				{
					height = posLevel;
				}
			}
			// Low deck heights get a bump near BoardingSizer's x: 0.45 * max(0, 0.07 - |dx|). That
			// is at most 0.0315 at dx = 0; dx = 0.03 adds 0.04 * 0.45 = 0.018.
			if (height <= 0.2417f)
			{
				float lift = Mathf.Abs(T_Core.MyShip.BoardingSizer.transform.localPosition.x - fromShip.x);
				lift = 0.07f - lift;
				if (lift < 0f)
				{
					lift = 0f;
				}
				height += lift * 0.45f;
			}
			Vector3 position = what.position;
			position.y = height + offset;
			what.position = position;
			return;
		}
		else
		{
			// Stepped profile in unscaled units along z. It is 0.1 below 5.227, ramps to 0.321 by
			// 5.391, ramps to 0.537 over 8.214 to 8.386, and climbs to 1.121 over 12.492 to
			// 14.509. Each long divisor is the width of its range.
			float upperStep = 0.537f;
			float lowerStep = 0.321f;
			Vector3 unscaled = what.position / Explore.Scaler;
			float height = 0.1f;
			if (unscaled.z >= 5.227f && unscaled.z <= 5.391f)
			{
				height = 0.1f + (lowerStep - 0.1f) / 0.16399956f * (unscaled.z - 5.227f);
			}
			else if (unscaled.z >= 8.214f && unscaled.z <= 8.386f)
			{
				height = lowerStep + (upperStep - lowerStep) / 0.17199993f * (unscaled.z - 8.214f);
			}
			else if (unscaled.z >= 12.492f && unscaled.z <= 14.509f)
			{
				height = upperStep + (1.121f - upperStep) / 2.0170002f * (unscaled.z - 12.492f);
				// The subtracted term is 0.2 times RADsin of a value that runs from 0 to PI across
				// this ramp. At the midpoint, z = 13.5005, the linear part is 0.537 + 0.584 * 0.5
				// = 0.829.
				height -= H_math.RADsin((unscaled.z - 12.492f) / 2.017f * H_math.PI) * 0.2f;
			}
			else if (unscaled.z > 14.509f)
			{
				height = 1.121f;
			}
			else if (unscaled.z > 8.386f)
			{
				height = upperStep;
			}
			else if (unscaled.z > 5.391f)
			{
				height = lowerStep;
			}
			Vector3 position = what.position;
			// Offset is added after scaling, so it is in world units while the profile is in
			// unscaled units.
			position.y = height * Explore.Scaler + offset;
			what.position = position;
		}
	}

	/// <summary>
	/// Returns the same stepped profile as the last branch of SetZcoord(Transform), in world units,
	/// with no offset and no mode check. The two copies must be kept matching.
	/// </summary>
	public float SetZcoord(Vector3 what)
	{
		float upperStep = 0.537f;
		float lowerStep = 0.321f;
		float result = 0.1f;
		what /= Explore.Scaler;
		if (what.z >= 5.227f && what.z <= 5.391f)
		{
			result = 0.1f + (lowerStep - 0.1f) / 0.16399956f * (what.z - 5.227f);
		}
		else if (what.z >= 8.214f && what.z <= 8.386f)
		{
			result = lowerStep + (upperStep - lowerStep) / 0.17199993f * (what.z - 8.214f);
		}
		else if (what.z >= 12.492f && what.z <= 14.509f)
		{
			result = upperStep + (1.121f - upperStep) / 2.0170002f * (what.z - 12.492f);
			result -= H_math.RADsin((what.z - 12.492f) / 2.017f * H_math.PI) * 0.2f;
		}
		else if (what.z > 14.509f)
		{
			result = 1.121f;
		}
		else if (what.z > 8.386f)
		{
			result = upperStep;
		}
		else if (what.z > 5.391f)
		{
			result = lowerStep;
		}
		return result * Explore.Scaler;
	}

	/// <summary>
	/// Value is the health lost on an unblocked hit. IsShoot marks a shot, which bypasses blocking
	/// and the sword-hit sound. Ouch selects a flinch that cancels attack and aim instead of a
	/// chance of a hurt voice.
	/// </summary>
	public void DamagePlayer(float Value, bool IsShoot = false, bool Ouch = true)
	{
		// The tutorial zeroes Value, but a block still costs 1 to 2 HP, and hits still play sounds
		// and interrupt the player.
		if (TUT.TUT_enabled)
		{
			Value = 0f;
		}
		// A dead player, or one locked for a chest, takes nothing.
		if (!this.PlayerDied && !Explore.LockForChest)
		{
			// A blocked melee hit costs a random 1 to 2 HP instead of Value. If that empties the
			// bar, the damage and block actions stop at once.
			if (this.Block && !IsShoot && this.showRapire == 0f)
			{
				this.BlockAction = 1f;
				this.UI_HP.value -= UnityEngine.Random.Range(1f, 2f);
				this.RefreshForcesBar();
				if (this.UI_HP.value <= 0f)
				{
					this.DamageAction = 0f;
					this.BlockAction = 0f;
					this.PlayerDied = true;
					H_camera.CurCamera.GetComponent<Camera>().fieldOfView = 57f;
					if (H_camera.Stereo3D)
					{
						H_camera.CurCamera.FirstEyeCamera.GetComponent<Camera>().fieldOfView = 57f;
						H_camera.CurCamera.SecondEyeCamera.GetComponent<Camera>().fieldOfView = 57f;
					}
				}
			}
			else if (this.showRapire == 0f)
			{
				if (!IsShoot)
				{
					H_Sound_Music.PlayClipAt(Explore.Singletone.SwordHit[UnityEngine.Random.Range(0, Explore.Singletone.SwordHit.Length)], this.Personague.position, 1f, 0.3f, 1f);
				}
				this.UI_HP.value -= Value;
				this.RefreshForcesBar();
				// With Ouch, a damage action starts unless one is already running, and the attack
				// and aim are cancelled. Without Ouch there is a 50% chance of a hurt voice,
				// chosen from the woman's or the man's clips.
				if (Ouch)
				{
					if (this.DamageAction == 0f)
					{
						this.DamageAction = 1f;
					}
					Explore.Attack = 0f;
					if (this.AIM)
					{
						Explore.MinShootTimer = 0f;
						this.AIM_breaked = true;
						IK_hand.WeightIK = 0f;
						Explore.showAimWeight = 0f;
						Explore.showRapireWeight = 0f;
						this.AIM = false;
						Explore.MicroReload = 0f;
					}
				}
				else if (UnityEngine.Random.value > 0.5f)
				{
					if (this.WOMAN_PERS)
					{
						H_Sound_Music.PlayClipAt(this.HurtWoman[UnityEngine.Random.Range(0, this.HurtWoman.Length)], this.Personague.position, 1f, 0.08f, 0.25f);
					}
					else
					{
						H_Sound_Music.PlayClipAt(this.Hurt[UnityEngine.Random.Range(0, this.Hurt.Length)], this.Personague.position, 0.9f, 0.08f, 0.25f);
					}
				}
				// Death resets the field of view to 57 on the main camera and, in stereo 3D, on
				// both eye cameras.
				if (this.UI_HP.value <= 0f)
				{
					this.PlayerDied = true;
					H_camera.CurCamera.GetComponent<Camera>().fieldOfView = 57f;
					if (H_camera.Stereo3D)
					{
						H_camera.CurCamera.FirstEyeCamera.GetComponent<Camera>().fieldOfView = 57f;
						H_camera.CurCamera.SecondEyeCamera.GetComponent<Camera>().fieldOfView = 57f;
					}
				}
			}
		}
	}

	/// <summary>
	/// Activates the last child of the current background, opens the main gate and spawns an exit
	/// area at a fixed position. The gate is looked up by name only while MainGate is null and then
	/// reused. Each call spawns another exit area and replaces the ExitAreaInited reference.
	/// </summary>
	public void OpenGates()
	{
		this.MAINLAND.GetComponent<Childer>().CentralBG[Explore.LocationBG_Type].transform.GetChild(this.MAINLAND.GetComponent<Childer>().CentralBG[Explore.LocationBG_Type].transform.childCount - 1).gameObject.SetActive(true);
		if (this.MainGate == null)
		{
			this.MainGate = GameObject.Find("MainGateFnd").GetComponent<Gates>();
		}
		this.MainGate.Opened = true;
		this.ExitAreaInited = UnityEngine.Object.Instantiate<GameObject>(this.ExitAreaPrefLand, new Vector3(-0.12f, 0.2872f, 4.283f), H_math.ZeroAngle);
	}

	/// <summary>
	/// Returns false when coord is too close to something. That means within 0.23 of a listed house
	/// on level type 6, or within 0.1 of any non-null NewAzt entry. Otherwise it returns true,
	/// marking the spot as clear.
	/// </summary>
	private bool CheckInAztec(Vector3 coord)
	{
		if (Explore.Level_Type == 6)
		{
			foreach (Transform house in this.MAINLAND.GetComponent<Childer>().HousesCheckAsAztectNoFoliage)
			{
				if ((coord - house.position).magnitude < 0.23f)
				{
					return false;
				}
			}
		}
		for (int i = 0; i < this.NewAzt.Length; i++)
		{
			if (this.NewAzt[i] != null && (coord - this.NewAzt[i].transform.position).magnitude < 0.1f)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Instantiates under root at the given world position and rotation, then multiplies the
	/// prefab's local scale by scale * Scaler. Example: scale 1.5 with Scaler 2 makes the tree 3
	/// times its prefab size.
	/// </summary>
	private void InstantiateTree(GameObject tree, Vector3 position, Quaternion rotation, Transform root, float scale)
	{
		GameObject planted = UnityEngine.Object.Instantiate<GameObject>(tree, position, rotation, root);
		planted.transform.localScale *= scale * Explore.Scaler;
	}
}
