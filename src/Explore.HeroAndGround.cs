using System;
using UnityEngine;
using UnityEngine.UI;
using UIExtentions;

public partial class Explore : MonoBehaviour
{
	public void EquipToggle()
	{
		// Toggling is refused mid attack, block or aim, or while showRapire is nonzero. Setting it
		// to 1 below blocks the next toggle until it returns to 0.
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
			if (this.Weapon)
			{
				// Battle music starts only when no track is playing and not while boarding,
				// picking 17 or 18 at random.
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
				this.UI_Shoot.gameObject.SetActive(Explore.PistolSelected != null);
				this.UI_block.SetActive(false);
				this.UI_hit.SetActive(false);
				this.UI_hitL.SetActive(false);
			}
			// Sheathing also breaks aiming and restores the 57 field of view.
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
				Explore.MicroRelaod = 0f;
				H_camera.CurCamera.GetComponent<Camera>().fieldOfView = 57f;
				this.UI_Shoot.gameObject.SetActive(false);
				this.UI_block.SetActive(false);
				this.UI_hit.SetActive(false);
				this.UI_hitL.SetActive(false);
			}
		}
	}

	/// <summary>
	/// A null choice is allowed: the shoot button hides and the icon keeps its old sprite.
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
		this.UI_CanonZalp.gameObject.SetActive(!Explore.AbordageMode);
		this.UI_HPbarShadow.SetActive(true);
		this.UI_HPbar.SetActive(true);
		this.UI_Target.gameObject.SetActive(true);
		// Changing pistol mid aim breaks the aim.
		if (this.AIM)
		{
			this.AIM_breaked = true;
		}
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
			this.UI_ShootIcon.sprite = Explore.PistolSelected.Icon;
		}
		H_input.Hide_Cursor();
		Cursor.lockState = CursorLockMode.Locked;
		// Starts at 2, so the first two foliage entries are left as they are.
		for (int k = 2; k < this.FoliageReactOnIt.Length; k++)
		{
			this.FoliageReactOnIt[k].gameObject.SetActive(true);
		}
	}

	public Vector3 SetZcoordTerra(Vector3 what, Terrain terr, float offset = 0f, bool CheckPirs = false)
	{
		// The same fixed offsets are used in SetZcoord, so keep both places equal.
		float num = terr.SampleHeight(what) - 15.7f - 0.19929f;
		if (CheckPirs && TerrianIniterDet.Nearest != null && TerrianIniterDet.Nearest.Town)
		{
			// The ray starts 20 above and runs 40, so piers up to 20 above or below the point are
			// found. Only PirsTown layers are hit, and a pier only ever raises the height.
			Vector3 origin = what + Vector3.up * 20f;
			RaycastHit raycastHit;
			if (Physics.Raycast(origin, Vector3.down, out raycastHit, 40f, this.PirsTown))
			{
				origin = raycastHit.point;
				if (origin.y > num)
				{
					num = origin.y;
				}
			}
		}
		what.y = num + offset;
		return what;
	}

	public void SetZcoord(Transform what, float offset = 0f, bool CheckPirs = false)
	{
		if (this.FREE_EXPLORE)
		{
			// In free explore with no connected terrain, the transform is left untouched.
			if (this.ConnectedToTerrian != null)
			{
				Vector3 position = what.position;
				float num = this.ConnectedToTerrian.SampleHeight(position) - 15.7f - 0.19929f;
				if (CheckPirs && TerrianIniterDet.Nearest != null && TerrianIniterDet.Nearest.Town)
				{
					Vector3 origin = what.position + Vector3.up * 20f;
					RaycastHit raycastHit;
					if (Physics.Raycast(origin, Vector3.down, out raycastHit, 40f, this.PirsTown))
					{
						origin = raycastHit.point;
						if (origin.y > num)
						{
							num = origin.y;
						}
					}
				}
				position.y = num + offset;
				what.position = position;
				return;
			}
		}
		else if (Explore.AbordageMode)
		{
			// This offset is measured from my ship. Its x decides which ship's table is used; the
			// tables read only z.
			Vector3 vector = what.position - T_Core.MyShip.transform.position;
			float num2 = 0.2293f;
			int num3 = T_Core.MyShip.CaseIndex;
			// Past the boarding line the other ship's case index applies, and z is negated before
			// its table is read.
			if (vector.x < T_Core.MyShip.BoardingSizer.transform.localPosition.x)
			{
				num3 = T_Core.MyShip.UnderAbordage.CaseIndex;
				vector.z = -vector.z;
			}
			// Each case index has its own deck profile: linear ramps between z bounds and flat
			// heights past them. num2 stays at its 0.2293 default where nothing matches. For case
			// 2, z = 0.32 gives 0.2293 + 1.4763942 * 0.025 ≈ 0.2662.
			if (num3 == 2)
			{
				if (vector.z >= 0.295f && vector.z <= 0.3416f)
				{
					num2 = 0.2293f + 1.4763942f * (vector.z - 0.295f);
				}
				else if (vector.z > 0.3416f)
				{
					num2 = 0.295f;
				}
			}
			else if (num3 == 3)
			{
				float num4 = 0.2293f;
				float num5 = 0.298f;
				float num6 = 0.287f;
				float num7 = 0.3545f;
				if (vector.z >= num6 && vector.z <= num7)
				{
					num2 = num4 + (num5 - num4) / (num7 - num6) * (vector.z - num6);
				}
				else if (vector.z > num7)
				{
					num2 = num5;
				}
			}
			else if (num3 == 4)
			{
				float num8 = 0.2303f;
				float num9 = 0.294f;
				float num10 = 0.318f;
				float num11 = 0.3832f;
				if (vector.z >= num10 && vector.z <= num11)
				{
					num2 = num8 + (num9 - num8) / (num11 - num10) * (vector.z - num10);
				}
				else if (vector.z > num11)
				{
					num2 = num9;
				}
			}
			else if (num3 == 5)
			{
				float num12 = 0.229f;
				float num13 = 0.297f;
				float num14 = 0.275f;
				float num15 = 0.3175f;
				float num16 = 0.3879f;
				float num17 = -0.3303f;
				float num18 = -0.3802f;
				if (vector.z >= num15 && vector.z <= num16)
				{
					num2 = num12 + (num13 - num12) / (num16 - num15) * (vector.z - num15);
				}
				else if (vector.z >= num18 && vector.z <= num17)
				{
					num2 = num12 + (num14 - num12) / (num18 - num17) * (vector.z - num17);
				}
				else if (vector.z > num16)
				{
					num2 = num13;
				}
				else if (vector.z < num18)
				{
					num2 = num14;
				}
			}
			else if (num3 == 6)
			{
				float num19 = 0.2285f;
				float num20 = 0.305f;
				float num21 = 0.28f;
				float num22 = 0.354f;
				float num23 = 0.3384f;
				float num24 = 0.4153f;
				float num25 = 0.5547f;
				float num26 = 0.6091f;
				float num27 = -0.4153f;
				float num28 = -0.4719f;
				// Ramp ranges are tested before the open-ended plateaus, and the plateaus from the
				// farthest bound inward. Reordering these branches changes the height for those z.
				if (vector.z >= num23 && vector.z <= num24)
				{
					num2 = num19 + (num20 - num19) / (num24 - num23) * (vector.z - num23);
				}
				else if (vector.z >= num25 && vector.z <= num26)
				{
					num2 = num20 + (num22 - num20) / (num26 - num25) * (vector.z - num25);
				}
				else if (vector.z >= num28 && vector.z <= num27)
				{
					num2 = num19 + (num21 - num19) / (num28 - num27) * (vector.z - num27);
				}
				else if (vector.z > num25)
				{
					num2 = num22;
				}
				else if (vector.z > num24)
				{
					num2 = num20;
				}
				else if (vector.z < num28)
				{
					num2 = num21;
				}
			}
			else if (num3 == 7)
			{
				float num29 = 0.2293f;
				float num30 = 0.313f;
				float num31 = 0.2889f;
				float num32 = 0.366f;
				float num33 = 0.502f;
				float num34 = 0.597f;
				float num35 = 0.728f;
				float num36 = 0.797f;
				float num37 = -0.4727f;
				float num38 = -0.54f;
				if (vector.z >= num33 && vector.z <= num34)
				{
					num2 = num29 + (num30 - num29) / (num34 - num33) * (vector.z - num33);
				}
				else if (vector.z >= num35 && vector.z <= num36)
				{
					num2 = num30 + (num32 - num30) / (num36 - num35) * (vector.z - num35);
				}
				else if (vector.z >= num38 && vector.z <= num37)
				{
					num2 = num29 + (num31 - num29) / (num38 - num37) * (vector.z - num37);
				}
				else if (vector.z > num35)
				{
					num2 = num32;
				}
				else if (vector.z > num34)
				{
					num2 = num30;
				}
				else if (vector.z < num38)
				{
					num2 = num31;
				}
			}
			else if (num3 == 8)
			{
				float num39 = 0.2293f;
				float num40 = 0.316f;
				float num41 = 0.2913f;
				float num42 = 0.3707f;
				float num43 = 0.4949f;
				float num44 = 0.5848f;
				float num45 = 0.7226f;
				float num46 = 0.7986f;
				float num47 = -0.4992f;
				float num48 = -0.5679f;
				if (vector.z >= num43 && vector.z <= num44)
				{
					num2 = num39 + (num40 - num39) / (num44 - num43) * (vector.z - num43);
				}
				else if (vector.z >= num45 && vector.z <= num46)
				{
					num2 = num40 + (num42 - num40) / (num46 - num45) * (vector.z - num45);
				}
				else if (vector.z >= num48 && vector.z <= num47)
				{
					num2 = num39 + (num41 - num39) / (num48 - num47) * (vector.z - num47);
				}
				else if (vector.z > num45)
				{
					num2 = num42;
				}
				else if (vector.z > num44)
				{
					num2 = num40;
				}
				else if (vector.z < num48)
				{
					num2 = num41;
				}
			}
			else if (num3 == 10)
			{
				float num49 = 0.2263f;
				float num50 = 0.313f;
				float num51 = 0.313f;
				float num52 = 0.3511f;
				float num53 = 0.4294f;
				float num54 = 0.4433f;
				float num55 = -0.0342f;
				float num56 = 0.0388f;
				float num57 = 0.4271f;
				float num58 = 0.4627f;
				float num59 = 0.5208f;
				float num60 = 0.5862f;
				float num61 = 0.8243f;
				float num62 = -0.3286f;
				float num63 = -0.4022f;
				if (vector.z >= num55 && vector.z <= num56)
				{
					num2 = num49 + (num50 - num49) / (num56 - num55) * (vector.z - num55);
				}
				else if (vector.z >= num57 && vector.z <= num58)
				{
					num2 = num50 + (num52 - num50) / (num58 - num57) * (vector.z - num57);
				}
				else if (vector.z >= num59 && vector.z <= num60)
				{
					num2 = num52 + (num53 - num52) / (num60 - num59) * (vector.z - num59);
				}
				else if (vector.z >= num60 && vector.z <= num61)
				{
					num2 = num53 + (num54 - num53) / (num61 - num60) * (vector.z - num60);
				}
				else if (vector.z >= num63 && vector.z <= num62)
				{
					num2 = num49 + (num51 - num49) / (num63 - num62) * (vector.z - num62);
				}
				else if (vector.z > num57)
				{
					num2 = num52;
				}
				else if (vector.z > num56)
				{
					num2 = num50;
				}
				else if (vector.z < num63)
				{
					num2 = num51;
				}
			}
			else if (num3 == 11)
			{
				float num64 = 0.2293f;
				float num65 = 0.2417f;
				float num66 = 0.2461f;
				float num67 = 0.3079f;
				float num68 = 0.006f;
				float num69 = 0.0165f;
				float num70 = 0.2622f;
				float num71 = 0.2924f;
				float num72 = -0.3673f;
				float num73 = -0.4654f;
				if (vector.z >= num68 && vector.z <= num69)
				{
					num2 = num64 + (num65 - num64) / (num69 - num68) * (vector.z - num68);
				}
				else if (vector.z >= num70 && vector.z <= num71)
				{
					num2 = num65 + (num67 - num65) / (num71 - num70) * (vector.z - num70);
				}
				else if (vector.z >= num73 && vector.z <= num72)
				{
					num2 = num64 + (num66 - num64) / (num73 - num72) * (vector.z - num72);
				}
				else if (vector.z > num70)
				{
					num2 = num67;
				}
				else if (vector.z > num69)
				{
					num2 = num65;
				}
				else if (vector.z < num73)
				{
					num2 = num66;
				}
			}
			else if (num3 == 12)
			{
				float num74 = 0.2293f;
				float num75 = 0.3155f;
				float num76 = 0.2869f;
				float num77 = 0.3213f;
				float num78 = 0.187f;
				float num79 = 0.3196f;
				float num80 = -0.0302f;
				float num81 = -0.5066f;
				float num82 = -0.5066f;
				float num83 = -0.7143f;
				if (vector.z >= num78 && vector.z <= num79)
				{
					num2 = num74 + (num75 - num74) / (num79 - num78) * (vector.z - num78);
				}
				else if (vector.z >= num81 && vector.z <= num80)
				{
					num2 = num74 + (num76 - num74) / (num81 - num80) * (vector.z - num80);
				}
				else if (vector.z <= num82)
				{
					num2 = num76 + (num77 - num76) / (num83 - num82) * (vector.z - num82);
				}
				else if (vector.z > num79)
				{
					num2 = num75;
				}
			}
			// Low deck heights get a lift near the boarding line: at 0.02 from BoardingSizer's
			// local x the bonus is (0.07 - 0.02) * 0.45 = 0.0225. It peaks at 0.0315 on the line
			// and is zero beyond 0.07.
			if (num2 <= 0.2417f)
			{
				float num84 = Mathf.Abs(T_Core.MyShip.BoardingSizer.transform.localPosition.x - vector.x);
				num84 = 0.07f - num84;
				if (num84 < 0f)
				{
					num84 = 0f;
				}
				num2 += num84 * 0.45f;
			}
			Vector3 position2 = what.position;
			position2.y = num2 + offset;
			what.position = position2;
			return;
		}
		else
		{
			float num85 = 0.537f;
			float num86 = 0.321f;
			// The landing slope is tabulated in unscaled units, so the position is divided by
			// Scaler here and the height multiplied back on assignment.
			Vector3 vector2 = what.position / Explore.Scaler;
			float num87 = 0.1f;
			if (vector2.z >= 5.227f && vector2.z <= 5.391f)
			{
				// 0.16399956 is the span 5.391 - 5.227. At its middle, z = 5.309, the height is
				// 0.1 + 0.221 * 0.5 ≈ 0.2105 before scaling.
				num87 = 0.1f + (num86 - 0.1f) / 0.16399956f * (vector2.z - 5.227f);
			}
			else if (vector2.z >= 8.214f && vector2.z <= 8.386f)
			{
				num87 = num86 + (num85 - num86) / 0.17199993f * (vector2.z - 8.214f);
			}
			else if (vector2.z >= 12.492f && vector2.z <= 14.509f)
			{
				// 2.0170002 is the span 14.509 - 12.492. The straight rise is bent by a sine term,
				// scaled by 0.2, whose angle runs from 0 to PI across the span.
				num87 = num85 + (1.121f - num85) / 2.0170002f * (vector2.z - 12.492f);
				num87 -= H_math.RADsin((vector2.z - 12.492f) / 2.017f * H_math.PI) * 0.2f;
			}
			else if (vector2.z > 14.509f)
			{
				num87 = 1.121f;
			}
			else if (vector2.z > 8.386f)
			{
				num87 = num85;
			}
			else if (vector2.z > 5.391f)
			{
				num87 = num86;
			}
			Vector3 position3 = what.position;
			position3.y = num87 * Explore.Scaler + offset;
			what.position = position3;
		}
	}

	/// <summary>
	/// Same slope table as the landing branch of the Transform overload, so both must change
	/// together. Returns a scaled height and ignores FREE_EXPLORE and AbordageMode.
	/// </summary>
	public float SetZcoord(Vector3 what)
	{
		float num = 0.537f;
		float num2 = 0.321f;
		float result = 0.1f;
		what /= Explore.Scaler;
		if (what.z >= 5.227f && what.z <= 5.391f)
		{
			result = 0.1f + (num2 - 0.1f) / 0.16399956f * (what.z - 5.227f);
		}
		else if (what.z >= 8.214f && what.z <= 8.386f)
		{
			result = num2 + (num - num2) / 0.17199993f * (what.z - 8.214f);
		}
		else if (what.z >= 12.492f && what.z <= 14.509f)
		{
			result = num + (1.121f - num) / 2.0170002f * (what.z - 12.492f);
			result -= H_math.RADsin((what.z - 12.492f) / 2.017f * H_math.PI) * 0.2f;
		}
		else if (what.z > 14.509f)
		{
			result = 1.121f;
		}
		else if (what.z > 8.386f)
		{
			result = num;
		}
		else if (what.z > 5.391f)
		{
			result = num2;
		}
		return result * Explore.Scaler;
	}

	public void DamagePlayer(float Value, bool IsShoot = false, bool Ouch = true)
	{
		// In the tutorial hits still react but take no HP. A block still costs 1 to 2 HP, since
		// that path ignores Value.
		if (TUT.TUT_enabled)
		{
			Value = 0f;
		}
		if (!this.PlayerDied && !Explore.LockForChest)
		{
			// Shots cannot be blocked. While showRapire is nonzero, as after EquipToggle, no
			// damage at all is applied.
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
				// A hit reaction also cancels an attack and any aim. Without one, a hurt voice
				// plays half the time instead.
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
						Explore.MicroRelaod = 0f;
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
				// Death resets the field of view to 57, on both eye cameras too in stereo.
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

	public void OpenGates()
	{
		// Reveals the last child of the current location's central background.
		this.MAINLAND.GetComponent<Childer>().CentralBG[Explore.LocationBG_Type].transform.GetChild(this.MAINLAND.GetComponent<Childer>().CentralBG[Explore.LocationBG_Type].transform.childCount - 1).gameObject.SetActive(true);
		// The gate is looked up by name once and then cached. Find returns null if nothing named
		// MainGateFnd is active, and the GetComponent call then throws.
		if (this.MainGate == null)
		{
			this.MainGate = GameObject.Find("MainGateFnd").GetComponent<Gates>();
		}
		this.MainGate.Opened = true;
		// Every call spawns a new exit zone; ExitAreaInited keeps only the latest.
		this.ExitAreaInited = UnityEngine.Object.Instantiate<GameObject>(this.ExitAreaPrefLand, new Vector3(-0.12f, 0.2872f, 4.283f), H_math.ZeroAngle);
	}

	/// <summary>
	/// False when the point is within 0.23 of a listed house on level type 6, or within 0.1 of any
	/// set NewAzt entry. Empty lists give true.
	/// </summary>
	private bool CheckInAztec(Vector3 coord)
	{
		if (Explore.Level_Type == 6)
		{
			foreach (Transform transform in this.MAINLAND.GetComponent<Childer>().HousesCheckAsAztectNoFoliage)
			{
				if ((coord - transform.position).magnitude < 0.23f)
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

	private void InstantiateTree(GameObject tree, Vector3 position, Quaternion rotation, Transform root, float scale)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(tree, position, rotation, root);
		// Multiplies the prefab's own scale, so scale 2 with Scaler 3 makes the tree six times its
		// prefab size.
		gameObject.transform.localScale *= scale * Explore.Scaler;
	}
}
