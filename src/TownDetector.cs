/*
 * Detects when the player's ship comes near a port and moves the game into and out of that port's
 * town state. FixedUpdate checks the distance about once per second. In range, it checks faction
 * access and then either calls Enter_TOWN or offers paid entry. Out of range, it clears the town
 * globals in Events if this port is the current town. Enter_TOWN handles the crew pay prompt,
 * stops the ship, picks music and saves, calling SysEnterTown to copy this port's script step into
 * the shared static state that TownPanel and other screens read.
 */
using UnityEngine;
using System.Collections.Generic;

public class TownDetector : MonoBehaviour {
	public static int EnterCount=0;
	/// <summary>
	/// The port's event and, below, the index of its SCR step; FixedUpdate reads
	/// eventLink.SCR[eventLinkEXE] whenever the ship is in range and not in a town, so both must be
	/// set by then.
	/// </summary>
	public NewEvent eventLink { get ;set;}
	public int eventLinkEXE;
	/// <summary>
	/// Created from T_Core.MySelf.TownArea at this position and parented to this object, only when
	/// it is null, so an existing one is reused.
	/// </summary>
	public GameObject TownAreaMy;
	/// <summary>
	/// Seconds of fixed time since the last distance check.
	/// </summary>
	public float timer;
	/// <summary>
	/// Copies the given port step into the static Events fields, then records a first visit under
	/// the port's save index; Enter_TOWN calls it with this detector's own eventLink and
	/// eventLinkEXE.
	/// </summary>
	public static void SysEnterTown(NewEvent link, int stepIndex){
		Events.Town_Event = link;
		Events.Town_EXE=stepIndex;
		Events.InTown=true;
		
		// All five flags are cleared first so that only the services listed in this step's
		// param_str end up true.
		Events.InTown_serv_repair=false;
		Events.InTown_serv_reconfig=false;
		Events.InTown_serv_storage=false;
		Events.InTown_serv_market=false;
		Events.InTown_serv_tabern=false;
		
		// A saved value of 120 becomes 1.2 here, which TownPanel shows as +20%; 100 gives 1.0 and
		// no badge.
		Events.InTown_serv_OFFER=Events.Town_Event.SCR[Events.Town_EXE].param_int_save.Get()*0.01f;
		Events.InTown_SAVEINDEX=Events.Town_Event.SaveIndex;
		Events.InFortBatllt=false;
		// FixedUpdate reads the same param_int[1] slot for its access check, and TownPanel shows
		// no faction when it is -1.
		Events.InTownFortFraction=Events.Town_Event.SCR[Events.Town_EXE].param_int[1];
		// goods is the port's own list, not a copy, so the Remove below drops the item from that
		// port's list itself.
		List<Tovar> goods = Events.Town_Event.SCR[Events.Town_EXE].param_tovar;
		//trim galeo if not available
		Tovar T_Galeo = goods.Find(t=>t._ID=="ShipGaleoDLC");
		if(T_Galeo!=null){
			if(!H_Core.DLC_LANDING){
				goods.Remove(T_Galeo);
			}
		}
		// ToArray makes a new array, so later changes to goods do not change InTown_sale_list.
		Events.InTown_sale_list=goods.ToArray();
		// Each param_str entry is a code; "1", "2", "4", "5" and "6" set the matching flag, any
		// other value sets nothing, and repeats are harmless.
		for (int ind_str=0; ind_str<Events.Town_Event.SCR[Events.Town_EXE].param_str.Count; ind_str++){
			if(Events.Town_Event.SCR[Events.Town_EXE].param_str[ind_str]=="1"){
				Events.InTown_serv_repair=true;
			}else if(Events.Town_Event.SCR[Events.Town_EXE].param_str[ind_str]=="2"){
				Events.InTown_serv_reconfig=true;
			}else if(Events.Town_Event.SCR[Events.Town_EXE].param_str[ind_str]=="4"){
				Events.InTown_serv_storage=true;
			}else if(Events.Town_Event.SCR[Events.Town_EXE].param_str[ind_str]=="5"){
				Events.InTown_serv_market=true;
			}else if(Events.Town_Event.SCR[Events.Town_EXE].param_str[ind_str]=="6"){
				Events.InTown_serv_tabern=true;
			}
		}
		
		
		// The visit marker is counted per save index; on the first entry the count is 0 and one
		// item is added, and later entries find a nonzero count and add nothing.
		int visitCount=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.I_was_Here._SysIndex,Events.InTown_SAVEINDEX);
		if(visitCount==0){
			if(ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.I_was_Here._SysIndex,1,Events.InTown_SAVEINDEX)){
				Debug.Log("ADDED VISIT TOWN!");
			}else{
				Debug.Log("FAILED TO ADD VISIT TOWN!");
			}
		}
		
		
	}
	
	
	
	/// <summary>
	/// Runs the whole entry into this port; it is called from FixedUpdate when access is allowed
	/// and from the paid-entry prompt.
	/// </summary>
	public void Enter_TOWN(){
		
		if(TownAreaMy==null){
			TownAreaMy=Instantiate(T_Core.MySelf.TownArea,transform.position,H_math.ZeroAngle);
			TownAreaMy.transform.parent=this.transform;
		}
		
		// The crew prompt appears only when accumulated pay exceeds 150 and the tutorial is off.
		if(NewControlling.AccumTeamPay>150 && !TUT.TUT_enabled){
			// Integer division: 10 crew gives 2 to desert, and fewer than 4 crew gives 0, which
			// skips the prompt entirely.
			int toDesert=Team_managment_new.cnt_summ/4;
			if(toDesert>=1){
				string _msg=string.Empty;
				_msg=H_Localization.GetTextLang("Morale_esc",string.Empty);
				// The "777" marker in the localized text is replaced with the amount owed.
				_msg=_msg.Replace("777",NewControlling.AccumTeamPay.ToString());

				// Penalty for ignoring or being unable to pay: morale drops, relation with faction
				// 4 falls by 100, the debt is halved with integer division (301 becomes 150), and
				// up to toDesert crew are removed; toDesert is captured by this delegate, so the
				// decrements below change that variable.
				H_Core.H_delegate TEAM_lose=delegate{
					NewControlling.singletone.ChangeMorale(-3,-4,-5);
					Fractions.ChangeFrac2Player(4,-100);
					NewControlling.AccumTeamPay = NewControlling.AccumTeamPay / 2;
					NewControlling.singletone.TeamPayment.text = NewControlling.AccumTeamPay.ToString();
					
					// Each rank loses min(its count, what is left). Example: toDesert = 7 with 2
					// C4 and 10 P3 removes both C4 and 5 P3, and no other rank is touched.
					int lostRank1=0;
					// Every count is read before any decrement, so the fixed order of the blocks
					// below alone decides who leaves.
					int a_A1=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A1._SysIndex);
					int a_C1=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C1._SysIndex);
					int a_P1=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P1._SysIndex);
					
					int a_A2=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex);
					int a_A3=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A3._SysIndex);
					int a_A4=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A4._SysIndex);
					int a_A5=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A5._SysIndex);
					
					int a_C2=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C2._SysIndex);
					int a_C3=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C3._SysIndex);
					int a_C4=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C4._SysIndex);
					int a_C5=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C5._SysIndex);
					
					int a_P2=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P2._SysIndex);
					int a_P3=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P3._SysIndex);
					int a_P4=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P4._SysIndex);
					int a_P5=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P5._SysIndex);
					
					int a_W1=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund1._SysIndex);
					int a_W2=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund2._SysIndex);
					int a_W3=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund3._SysIndex);
					int a_W4=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund4._SysIndex);
					int a_W5=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund5._SysIndex);
					
					int lostRank2=0;
					int lostRank5=0;
					int lostRank3=0;
					int lostRank4=0;
					
					// Removal order is C4, P3, A2, W4, C2, P2, W2, A1, A3, A5, P5, C5, W3, C1, W5,
					// C3, P1, A4, P4, W1; each loss is tallied by the digit in its name, whatever
					// the letter.
					if(a_C4!=0 && toDesert!=0)
					{
						if(a_C4>toDesert)
							a_C4=toDesert;
						
						lostRank4+=a_C4;
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C4._SysIndex,a_C4);
						toDesert-=a_C4;
					}
					if(a_P3!=0 && toDesert!=0)
					{
						if(a_P3>toDesert)
							a_P3=toDesert;
						lostRank3+=a_P3;
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P3._SysIndex,a_P3);
						toDesert-=a_P3;
					}
					if(a_A2!=0 && toDesert!=0)
					{
						if(a_A2>toDesert)
							a_A2=toDesert;
						lostRank2+=a_A2;
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex,a_A2);
						toDesert-=a_A2;
					}
					if(a_W4!=0 && toDesert!=0)
					{
						if(a_W4>toDesert)
							a_W4=toDesert;
						lostRank4+=a_W4;
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_Wund4._SysIndex,a_W4);
						toDesert-=a_W4;
					}
					if(a_C2!=0 && toDesert!=0)
					{
						if(a_C2>toDesert)
							a_C2=toDesert;
						lostRank2+=a_C2;
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C2._SysIndex,a_C2);
						toDesert-=a_C2;
					}
					if(a_P2!=0 && toDesert!=0)
					{
						if(a_P2>toDesert)
							a_P2=toDesert;
						lostRank2+=a_P2;
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P2._SysIndex,a_P2);
						toDesert-=a_P2;
					}
					if(a_W2!=0 && toDesert!=0)
					{
						if(a_W2>toDesert)
							a_W2=toDesert;
						lostRank2+=a_W2;
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_Wund2._SysIndex,a_W2);
						toDesert-=a_W2;
					}
					if(a_A1!=0 && toDesert!=0)
					{
						if(a_A1>toDesert)
							a_A1=toDesert;
						lostRank1+=a_A1;
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A1._SysIndex,a_A1);
						toDesert-=a_A1;
					}
					if(a_A3!=0 && toDesert!=0)
					{
						if(a_A3>toDesert)
							a_A3=toDesert;
						lostRank3+=a_A3;
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A3._SysIndex,a_A3);
						toDesert-=a_A3;
					}
					if(a_A5!=0 && toDesert!=0)
					{
						if(a_A5>toDesert)
							a_A5=toDesert;
						lostRank5+=a_A5;
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A5._SysIndex,a_A5);
						toDesert-=a_A5;
					}
					if(a_P5!=0 && toDesert!=0)
					{
						if(a_P5>toDesert)
							a_P5=toDesert;
						lostRank5+=a_P5;
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P5._SysIndex,a_P5);
						toDesert-=a_P5;
					}
					if(a_C5!=0 && toDesert!=0)
					{
						if(a_C5>toDesert)
							a_C5=toDesert;
						lostRank5+=a_C5;
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C5._SysIndex,a_C5);
						toDesert-=a_C5;
					}
					if(a_W3!=0 && toDesert!=0)
					{
						if(a_W3>toDesert)
							a_W3=toDesert;
						lostRank3+=a_W3;
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_Wund3._SysIndex,a_W3);
						toDesert-=a_W3;
					}
					if(a_C1!=0 && toDesert!=0)
					{
						if(a_C1>toDesert)
							a_C1=toDesert;
						lostRank1+=a_C1;
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C1._SysIndex,a_C1);
						toDesert-=a_C1;
					}
					if(a_W5!=0 && toDesert!=0)
					{
						if(a_W5>toDesert)
							a_W5=toDesert;
						lostRank5+=a_W5;
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_Wund5._SysIndex,a_W5);
						toDesert-=a_W5;
					}
					if(a_C3!=0 && toDesert!=0)
					{
						if(a_C3>toDesert)
							a_C3=toDesert;
						lostRank3+=a_C3;
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C3._SysIndex,a_C3);
						toDesert-=a_C3;
					}
					if(a_P1!=0 && toDesert!=0)
					{
						if(a_P1>toDesert)
							a_P1=toDesert;
						lostRank1+=a_P1;
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P1._SysIndex,a_P1);
						toDesert-=a_P1;
					}
					if(a_A4!=0 && toDesert!=0)
					{
						if(a_A4>toDesert)
							a_A4=toDesert;
						lostRank4+=a_A4;
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A4._SysIndex,a_A4);
						toDesert-=a_A4;
					}
					if(a_P4!=0 && toDesert!=0)
					{
						if(a_P4>toDesert)
							a_P4=toDesert;
						lostRank4+=a_P4;
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P4._SysIndex,a_P4);
						toDesert-=a_P4;
					}
					if(a_W1!=0 && toDesert!=0)
					{
						if(a_W1>toDesert)
							a_W1=toDesert;
						lostRank1+=a_W1;
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_Wund1._SysIndex,a_W1);
						toDesert-=a_W1;
					}
					
					// One notification per digit group, using that group's A icon and showing the
					// total lost across all four letters.
					if(lostRank1>0)
						H_Notify.AddNotify(TowarListLoad.TEAM_rank_A1.spriteIcon, 3.7f, false, "-"+lostRank1.ToString());
					if(lostRank2>0)
						H_Notify.AddNotify(TowarListLoad.TEAM_rank_A2.spriteIcon, 3.7f, false, "-"+lostRank2.ToString());
					if(lostRank3>0)
						H_Notify.AddNotify(TowarListLoad.TEAM_rank_A3.spriteIcon, 3.7f, false, "-"+lostRank3.ToString());
					if(lostRank4>0)
						H_Notify.AddNotify(TowarListLoad.TEAM_rank_A4.spriteIcon, 3.7f, false, "-"+lostRank4.ToString());
					if(lostRank5>0)
						H_Notify.AddNotify(TowarListLoad.TEAM_rank_A5.spriteIcon, 3.7f, false, "-"+lostRank5.ToString());
				};
				
				// With enough piastres, the whole debt is paid, zeroed and morale rises; otherwise
				// the no-money message is shown and the same penalty as ignoring is applied.
				H_Core.H_delegate PAY=delegate{
					if(ConfigPanel.PiastrEnought(NewControlling.AccumTeamPay)){
						ConfigPanel.ChangePiastr(-NewControlling.AccumTeamPay,true);
						NewControlling.AccumTeamPay=0;
						NewControlling.singletone.TeamPayment.text=NewControlling.AccumTeamPay.ToString();
						NewControlling.singletone.ChangeMorale(14,11,8);
					}else{
						//show msg NOT ENOUGH
						H_Message.ShowMessage("Morale_nomoney","ok",null);
						TEAM_lose();
					}
				};
				// "pay" runs PAY and "ignore" runs TEAM_lose.
				H_Message.ShowMessage(_msg, "pay", "ignore",PAY, TEAM_lose);
			} 
		}
		
		//===============HLIGHTER
		NewControlling.PointTarget=false;
		NewControlling.singletone.TrackHlight.enableEmission=false;
		NewControlling.singletone.TrackHlight.Clear();
		
		//debug
		Debug.Log("Enter town WoRK");
		PointOnMap.ClickedTown=false;
		
		// The ship is stopped only when no ship in ShipsArray is an enemy; otherwise its speed is
		// left unchanged.
		if(!System.Array.Exists(Ship.ShipsArray,s=>s.IsEnemy==true)){//If Dont have enemy
			NewControlling.singletone.Set_spd_Icon(0);//Set speed minimal
			T_Core.MyShip.Ship_TargetSpeed=0f;//STOP
		}
		
		
		
		
		//Save about town here
		SysEnterTown(eventLink,eventLinkEXE);
		
		// Events was filled by the SysEnterTown call just above, and the tavern flag and
		// Town_Event.ID read below depend on that call coming first.
		ConfigPanel.Singleton.InTownRefreshQwests=0.01f;
		
		//Change music
		if(NewGlobalMap.CurrentMapNumber==3){
			H_Sound_Music.playTrack(19);
		}else{
			// The int overload of Random.Range excludes 60, so values 0 to 59 fall into six bands
			// of 10, each track has a one-in-six chance, and the last test always passes.
			int rndMus=UnityEngine.Random.Range(0,60);
			if(rndMus<10){
				H_Sound_Music.playTrack(3);
			}else if(rndMus<20){
				H_Sound_Music.playTrack(6);
			}else if(rndMus<30){
				H_Sound_Music.playTrack(7);
			}else if(rndMus<40){
				H_Sound_Music.playTrack(8);
			}else if(rndMus<50){
				H_Sound_Music.playTrack(9);
			}else if(rndMus<60){
				H_Sound_Music.playTrack(10);
			}
		}
		
		//Save respawn positions if tavern here!
		if(Events.InTown_serv_tabern){
			NewGlobalMap.singletone.SaveRespawnParameters();
		}
		AdvCnfg.LastVisitedTown=Events.Town_Event.ID;
		
		ConfigPanel.Singleton.CurrentHelpDataMobile=ConfigPanel.Singleton.TownButtonsHelpData;
		H_Core.GLOBAL_SAVE();
	}
	/// <summary>
	/// Raised by the faction check or a paid entry, and cleared when out of range or while the map
	/// is moving.
	/// </summary>
	public bool AllowEnter=false;
	/// <summary>
	/// Also cleared on every tick while the map is shown, so the prompt can appear again once it
	/// closes.
	/// </summary>
	public bool AskOnce=false;//if msg was showed - no more
	void FixedUpdate(){
		// While the map is shown, the early return below skips the distance check entirely after
		// these resets.
		if(NewGlobalMap.MapShowed){
			if(NewGlobalMap.AnyMapMovement){
				AllowEnter=false;
				AskOnce=false;
			}else{
				AskOnce=false;
			}
		}
		
		if(H_Network.TournamentSpectator){
			return;
		}
		if(NewGlobalMap.MapShowed){
			return;
		}
		if(H_blackScreen.singletone.gameObject.activeSelf && !H_blackScreen.ShowingPeek) return;
		
		// The leftover above 1 s is dropped on reset, so checks run at most once per second of
		// fixed time.
		timer=timer+Time.fixedDeltaTime;
		if(timer>1)
		{
			timer=0f;

			//CONTROLLING!
			bool InRange=false;
			// A squared distance under 35 means the ship is within about 5.92 units, with no
			// square root needed.
			InRange=(T_Core.MyShip.transform.position-transform.position).sqrMagnitude<35f;
			
			
			// An enemy in aggro counts as being out of range. If the player is in this town, this
			// also forces the leave path below.
			if (NewControlling.EnemyInAGR!=null)
			{
				InRange=false;
			}
			
			if (!InRange)
			{
				//don't allow enter town
				AllowEnter=false;
				AskOnce=false;
				
				if(TownAreaMy==null){
					TownAreaMy=Instantiate(T_Core.MySelf.TownArea,transform.position,H_math.ZeroAngle);
					TownAreaMy.transform.parent=this.transform;
				}
				
				// Only the detector whose eventLink is the current town clears the state, so
				// out-of-range detectors of other ports leave it alone.
				if (Events.InTown && Events.Town_Event==eventLink)
				{
					
					
					if(ConfigPanel.Singleton.BackBtn.activeSelf)
						ConfigPanel.Singleton.Call_BACK();
					
					
					Events.Town_Event=null;
					Events.Town_EXE=-1;
					Events.InTown=false;
					
					Events.InTown_serv_repair=false;
					Events.InTown_serv_reconfig=false;
					Events.InTown_serv_storage=false;
					Events.InTown_serv_market=false;
					// An offer of 1 is the neutral multiplier; a save index of -1 is what
					// TownPanel treats as no town, and it then closes itself.
					Events.InTown_serv_OFFER=1;
					Events.InTown_SAVEINDEX=-1;
					
					
					Events.InTown_serv_tabern=false;
					
					
					//Change music
					AccumDmgRefresh.Play_Discover_Music();
					
					ConfigPanel.Singleton.CurrentHelpDataMobile=ConfigPanel.Singleton.ShipControllingHelpData;
					H_Core.GLOBAL_SAVE();
				}
			}
			//	inrange!!!
			if (InRange && !Events.InTown && !H_Message.singletone.MsgWin.activeSelf) 
			{
				
				//Conditions
				bool _access=true;
				// This block needs the ship in range, no town already entered and no open message
				// window. A faction below 0 skips the relation check, as does faction 1; any other
				// faction needs the player's relation at least Frac_town_acces.
				int _town_frac=eventLink.SCR[eventLinkEXE].param_int[1];
				if(_town_frac>=0){//concrete fraction
					if(_town_frac!=1){//PLAYER CANT BE PIRATE
						if(Fractions.Frac2Player[_town_frac].Get()<AdvCnfg.Frac_town_acces.Get())//Fraction relation < need
						{
							_access=false;
						}
					}
				}
				
				if(_access){
					// AllowEnter is only raised here, so a paid entry stays valid until the ship
					// leaves range.
					AllowEnter=true;
				}
				
				// AskOnce keeps the prompt from repeating each second while the ship waits in
				// range; after Enter_TOWN sets InTown, the whole block is skipped anyway.
				if(!AskOnce)
				{
					
					//REALLY HLIGHTER-1
					NewControlling.PointTarget=false;
					NewControlling.singletone.TrackHlight.enableEmission=false;
					NewControlling.singletone.TrackHlight.Clear();
					
					//You cant enter A MESSAGE HERE
					if(!AllowEnter){
						// After "ok", this offers entry for PortEnterPrice; PAY enters only when
						// the player can afford it, and cancel has no action.
						H_Core.H_delegate offerPay=delegate{ 
							H_Core.H_delegate PAY=delegate{ 
								if(ConfigPanel.PiastrEnought(AdvCnfg.PortEnterPrice,true))
								{
									ConfigPanel.ChangePiastr(-AdvCnfg.PortEnterPrice,true);
									AllowEnter=true;
									Enter_TOWN();
								}
							};
							string _msg=H_Localization.GetTextLang("pay_to_enter", string.Empty);
							_msg=_msg.Replace("777",AdvCnfg.PortEnterPrice.ToString());
							H_Message.ShowMessage(_msg,"pay","cancel",PAY);
						};
						
						// AskOnce is set at once, so a declined offer is not asked again until the
						// ship leaves range or the map opens.
						H_Message.ShowMessage("cant_enter_town","ok",offerPay);
						AskOnce=true;
					}else{
						//Enter
						Enter_TOWN();
						AskOnce=true;
					}
				}//if ASK once
			}//if inrange!!!
		} //timer>1
	}//fixed update

}
