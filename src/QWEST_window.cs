/*
 * Drives a town window that lists a faction's quests and runs faction-specific services.
 * CallWindow toggles the window. On open it copies the town's faction from
 * Events.InTownFortFraction into the fraction field and paints the description, flag, reputation
 * text, bar and colour. It also marks each quest slot as available, locked by reputation, taken or
 * cooling down, by scanning the shared Events.Singletone.NewEventsList. Run_QWEST, wired to a
 * slot's button, enables the matching event and marks the slot taken. CALL_SPEC dispatches
 * numbered services that change ship, crew, cargo, bank and reputation state held in ConfigPanel
 * and Fractions. OnLanguageChanged is subscribed only while the component is enabled and rebuilds
 * the text using the fraction stored by the last CallWindow.
 */
using UnityEngine;
using UnityEngine.UI;

public class QWEST_window : MonoBehaviour
{
    public static QWEST_window singletone;

    public GameObject MyWindow;
    public Text Frac_describe;
    public Text Frac_specialization;
    public Image FlagOnTop;
    public Text ReputatoionText;
    public Text ReputatoionPoints;
    public Slider ReputatoionBar;

    /// <summary>
    /// Parallel per-slot arrays: slot i pairs with the event and title suffix i+1, and CallWindow
    /// sets the title, button and status text of the same index together.
    /// </summary>
    public Text[] qwests_titles;
    public Button[] qwests_buttons;
    public Text[] qwests_available;

    public GameObject[] Fraction_spec_button;
    public GameObject OrdenDLC;

	[SerializeField] Sprite fraction_spec_button_mobile_img;
	[SerializeField] HelpContentData HelpData;

    /// <summary>
    /// Index of the town's faction, -1 until CallWindow copies Events.InTownFortFraction. Run_QWEST
    /// and OnLanguageChanged build event IDs and localization keys from it, and it indexes
    /// Fractions.Frac2Player and the Journal flags.
    /// </summary>
    int fraction = -1;
	
	/// <summary>
	/// When true, CallWindow rebuilds the panel even if it is already open, rather than taking the
	/// close path through ConfigPanel.Singleton.Call_BACK.
	/// </summary>
	bool refreshQuests;

	public Slider Artef_energy;
	public Text Bank_output;

	public QWEST_window()
	{
	}

	/// <summary>
	/// Starts quest slot Number, which is zero-based, for the current faction. The event ID is
	/// "Frac_" + fraction + "_" + (Number+1), so fraction 4 and Number 0 give "Frac_4_1", or
	/// "DLCFrac_4_1" on map 3.
	/// </summary>
	public void Run_QWEST( int Number )
	{
        string ID_node = "Frac_" + this.fraction.ToString() + "_" + (Number + 1).ToString();

        if(NewGlobalMap.CurrentMapNumber == 3)
            ID_node = "DLC" + ID_node;

        // Only the first event with a matching ID is changed. If none matches, the slot is left as
        // it was and a message shows the ID that was searched for.
        bool found = false;

        for(int i = 0; i < Events.Singletone.NewEventsList.Count; i++)
        {
            if(Events.Singletone.NewEventsList[i].ID == ID_node)
            {
                // The window is hidden before the event runs. When a PirateAnimation instance
                // exists, it is shown and the camera switches to the NPC view.
                this.MyWindow.SetActive(false);

                if (PirateAnimation.singletone != null)
                {
                    PirateAnimation.singletone.gameObject.SetActive(true);
                    H_camera.ChangeCamera("CameraNPC");
                }

                // Marks the event enabled and not yet executed, then hands it to Events for
                // activation. CallWindow later reads ENABLE == 1 as "taken".
                Events.Singletone.NewEventsList[i].ENABLE.Set(1);
                Events.Singletone.NewEventsList[i].EXE.Set(0);
                Events.Singletone.NewEventsList[i].debug_EXE = 0;

                Events.Singletone.NEW_DisablingEnablingEventsPoint(Events.Singletone.NewEventsList[i], false, true);

                found = true;
                break;
            }
        }

        if(found)
        {
            // Updates only this slot in place instead of rebuilding the whole window, then asks
            // ConfigPanel to recount the open quests.
            qwests_buttons[Number].interactable = false;
            qwests_available[Number].text = H_Localization.GetTextLang("Taken");

            ConfigPanel.Singleton.CountAvailableQwests();
        }
        else
            H_Message.ShowMessage("No such qwest in events list:\n" + ID_node, "ok", null);
    }

    /// <summary>
    /// Runs one faction service chosen by func, a code passed from the UI button: 0 repairs and
    /// tops up pirate ammo, 1 exchanges crew for a chance at an artefact, 2 refills artefact
    /// energy, 3 promotes rank 1–2 crew to rank 3, 5 deposits, 55 withdraws, 6 tops up dominion
    /// ammo, 7 buys reputation, 8 converts wounded crew. Any other value does nothing.
    /// </summary>
    public void CALL_SPEC( int func )
	{
		// Raises hull and sail HP to at least 70% of their maximum and never lowers them. With a
		// maximum of 1000, a current 500 becomes 700, while 800 stays 800.
		if(func == 0)
		{
			if(T_Core.MyShip.case_HP.Get() < T_Core.MyShip.Max_HP_case.Get() * 0.70f)
				T_Core.MyShip.case_HP.Set( Mathf.RoundToInt(T_Core.MyShip.Max_HP_case.Get() * 0.70f));
			if(T_Core.MyShip.parus_HP.Get() < T_Core.MyShip.Max_HP_parus.Get() * 0.70f)
				T_Core.MyShip.parus_HP.Set( Mathf.RoundToInt(T_Core.MyShip.Max_HP_parus.Get() * 0.70f));

			// The same values are written into the H_Core per-ship arrays at CaseIndex - 1, so
			// CaseIndex is treated as 1-based. Ship parameters and the repair bar are recalculated
			// after the write.
			H_Core.ARR_case_HP[T_Core.MyShip.CaseIndex - 1].Set(T_Core.MyShip.case_HP.Get());
			H_Core.ARR_parus_HP[T_Core.MyShip.CaseIndex - 1].Set(T_Core.MyShip.parus_HP.Get());
			
			ConfigPanel.CalculateShipParametrs(true, true);
			
			Services_Repair.singletone.ProgerssbarChanging();
			
			// Counts ammo in store 0 plus the town store Events.Town_Event.SaveIndex, then adds
			// the shortfall to store 0 so the total reaches 200. Holding 150 adds 50; holding 200
			// or more adds nothing.
			int count = ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.Free_ammo_pirates._SysIndex , 0 );
			
			count += ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.Free_ammo_pirates._SysIndex , Events.Town_Event.SaveIndex );
			
			int differ = 200 - count;
			
			if(differ > 0)
			{
				H_Notify.AddNotify( ConfigPanel.GetIconTovar(TowarListLoad.Free_ammo_pirates), 5.0f, false, "+" + differ.ToString() + " ", false, false, true);
				ConfigPanel.AddTovarUNIVERSAL( TowarListLoad.Free_ammo_pirates._SysIndex , differ , 0 , false , false);
			}
		}
		else if(func == 1)
		{
			// Requires at least 12 crew across ranks 2 to 5 of the A, C and P lines, all read from
			// store 0.
			int sum = 0;
			
			int a2 = ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.TEAM_rank_A2._SysIndex , 0 );
			int a3 = ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.TEAM_rank_A3._SysIndex , 0 );
			int a4 = ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.TEAM_rank_A4._SysIndex , 0 );
			int a5 = ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.TEAM_rank_A5._SysIndex , 0 );
			
			int c2 = ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.TEAM_rank_C2._SysIndex , 0 );
			int c3 = ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.TEAM_rank_C3._SysIndex , 0 );
			int c4 = ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.TEAM_rank_C4._SysIndex , 0 );
			int c5 = ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.TEAM_rank_C5._SysIndex , 0 );
			
			int p2 = ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.TEAM_rank_P2._SysIndex , 0 );
			int p3 = ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.TEAM_rank_P3._SysIndex , 0 );
			int p4 = ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.TEAM_rank_P4._SysIndex , 0 );
			int p5 = ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.TEAM_rank_P5._SysIndex , 0 );
			
			sum = a2 + a3 + a4 + a5 + c2 + c3 + c4 + c5 + p2 + p3 + p4 + p5;
			
			if(sum >= 12)
			{
				int f2 = 0;
				int f3 = 0;
				int f4 = 0;
				int f5 = 0;
				
				// Takes up to 9 crew, highest rank first and in A, C, P order within a rank,
				// capping each step at what remains. For a5 = 4, c5 = 3, p4 = 5: 4 from A5 leaves
				// 5, 3 from C5 leaves 2, and 2 from P4 leaves 0, so f5 = 7 and f4 = 2. Because at
				// least 12 are held, all 9 are taken.
				int remaining = 9;
				
				if(remaining != 0 && a5 != 0)
				{
					if( a5 > remaining )
						a5 = remaining;
					f5 += a5;
					ConfigPanel.DecTowarUNIVERSAL( TowarListLoad.TEAM_rank_A5._SysIndex , a5 , 0);
					remaining -= a5;
				}
				if(remaining != 0 && c5 != 0)
				{
					if( c5 > remaining )
						c5 = remaining;
					f5 += c5;
					ConfigPanel.DecTowarUNIVERSAL( TowarListLoad.TEAM_rank_C5._SysIndex , c5 , 0);
					remaining -= c5;
				}
				if(remaining != 0 && p5 != 0)
				{
					if( p5 > remaining )
						p5 = remaining;
					f5 += p5;
					ConfigPanel.DecTowarUNIVERSAL( TowarListLoad.TEAM_rank_P5._SysIndex , p5 , 0);
					remaining -= p5;
				}
				
				if(remaining != 0 && a4 != 0)
				{
					if( a4 > remaining )
						a4 = remaining;
					f4 += a4;
					ConfigPanel.DecTowarUNIVERSAL( TowarListLoad.TEAM_rank_A4._SysIndex , a4 , 0);
					remaining -= a4;
				}
				if(remaining != 0 && c4 != 0)
				{
					if( c4 > remaining )
						c4 = remaining;
					f4 += c4;
					ConfigPanel.DecTowarUNIVERSAL( TowarListLoad.TEAM_rank_C4._SysIndex , c4 , 0);
					remaining -= c4;
				}
				if(remaining != 0 && p4 != 0)
				{
					if( p4 > remaining )
						p4 = remaining;
					f4 += p4;
					ConfigPanel.DecTowarUNIVERSAL( TowarListLoad.TEAM_rank_P4._SysIndex , p4 , 0);
					remaining -= p4;
				}
				
				if(remaining != 0 && a3 != 0)
				{
					if( a3 > remaining )
						a3 = remaining;
					f3 += a3;
					ConfigPanel.DecTowarUNIVERSAL( TowarListLoad.TEAM_rank_A3._SysIndex , a3 , 0);
					remaining -= a3;
				}
				if(remaining != 0 && c3 != 0)
				{
					if( c3 > remaining )
						c3 = remaining;
					f3 += c3;
					ConfigPanel.DecTowarUNIVERSAL( TowarListLoad.TEAM_rank_C3._SysIndex , c3 , 0);
					remaining -= c3;
				}
				if(remaining != 0 && p3 != 0)
				{
					if( p3 > remaining )
						p3 = remaining;
					f3 += p3;
					ConfigPanel.DecTowarUNIVERSAL( TowarListLoad.TEAM_rank_P3._SysIndex , p3 , 0);
					remaining -= p3;
				}
				
				if(remaining != 0 && a2 != 0)
				{
					if( a2 > remaining )
						a2 = remaining;
					f2 += a2;
					ConfigPanel.DecTowarUNIVERSAL( TowarListLoad.TEAM_rank_A2._SysIndex , a2 , 0);
					remaining -= a2;
				}
				if(remaining != 0 && c2 != 0)
				{
					if( c2 > remaining )
						c2 = remaining;
					f2 += c2;
					ConfigPanel.DecTowarUNIVERSAL( TowarListLoad.TEAM_rank_C2._SysIndex , c2 , 0);
					remaining -= c2;
				}
				if(remaining != 0 && p2 != 0)
				{
					if( p2 > remaining )
						p2 = remaining;
					f2 += p2;
					ConfigPanel.DecTowarUNIVERSAL( TowarListLoad.TEAM_rank_P2._SysIndex , p2 , 0);
					remaining -= p2;
				}
				
				// f2 to f5 hold the totals removed per rank across all three lines, and each total
				// is shown with the A line's icon.
				if(f2 > 0)
					H_Notify.AddNotify( TowarListLoad.TEAM_rank_A2.spriteIcon  , 3.7f , false  , "-" + f2 , false , true , false );

				if(f3 > 0)
					H_Notify.AddNotify( TowarListLoad.TEAM_rank_A3.spriteIcon  , 3.7f , false  , "-" + f3 , false , true , false );

				if(f4 > 0)
					H_Notify.AddNotify( TowarListLoad.TEAM_rank_A4.spriteIcon  , 3.7f , false  , "-" + f4 , false , true , false );

				if(f5 > 0)
					H_Notify.AddNotify( TowarListLoad.TEAM_rank_A5.spriteIcon  , 3.7f , false  , "-" + f5 , false , true , false );

				// Random.Range with ints excludes the upper bound, so the roll runs from 1 to 99
				// and 10 of the 99 outcomes find something.
				if(UnityEngine.Random.Range(1,100) <= 10)
				{
					H_Message.ShowMessage("found_something","ok",null);
					
					Tovar ARTEF = null;
					
					// Redraws random catalogue entries until one has the Artefact slot type, then
					// adds one of it to store 0 with a notice.
					while(true)
					{
						int randomIndex = UnityEngine.Random.Range( 0 , ((ConfigPanel.Singleton.TowarListLoad.Tovars.Count)-1));
						
						Tovar tov = ConfigPanel.Singleton.TowarListLoad.Tovars[ randomIndex ];
						
						if( tov._Type == AWE_global.SlotType.Artefact )
						{
							ARTEF = tov;
							break;
						}
					}
					
					if(ARTEF != null)
					{
						ConfigPanel.AddTovarUNIVERSAL( ARTEF._SysIndex , 1 , 0 , false , false );
						H_Notify.AddNotify( ARTEF.spriteIcon , 7f , false , "+1" , false , false , true );
					}
				}
				else
					H_Message.ShowMessage("nothing_found","ok",null);
			}
			else
				H_Message.ShowMessage("no_xp_team","ok",null);
		}
		else if(func == 2)
		{
			// Fills artefact energy to its maximum and sets the slider to full, then lets
			// NewControlling re-check whether artefacts can be used.
			ConfigPanel.__ArtefMagicCUR = ConfigPanel.__ArtefMagicMax;
			Artef_energy.value = 1.0f;
			NewControlling.singletone.CheckArtefactEnabing();
		}
		else if(func == 3)
		{
			// Moves every rank 1 and rank 2 crew member of each line into rank 3 of the same line,
			// and sum counts the moved crew. For example, a1 = 2 and c2 = 3 give +2 A3, +3 C3 and
			// a single notice of +5.
			int sum = 0;
			
			int a1 = ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.TEAM_rank_A1._SysIndex , 0 );
			if(a1 > 0)
			{
				sum += a1;
				ConfigPanel.DecTowarUNIVERSAL( TowarListLoad.TEAM_rank_A1._SysIndex , a1, 0);
				ConfigPanel.AddTovarUNIVERSAL( TowarListLoad.TEAM_rank_A3._SysIndex , a1, 0, false, true);
			}
			
			int a2 = ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.TEAM_rank_A2._SysIndex , 0 );
			if(a2 > 0)
			{
				sum += a2;
				ConfigPanel.DecTowarUNIVERSAL( TowarListLoad.TEAM_rank_A2._SysIndex , a2, 0);
				ConfigPanel.AddTovarUNIVERSAL( TowarListLoad.TEAM_rank_A3._SysIndex , a2, 0, false, true);
			}
			
			int c1 = ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.TEAM_rank_C1._SysIndex , 0 );
			if(c1 > 0)
			{
				sum += c1;
				ConfigPanel.DecTowarUNIVERSAL( TowarListLoad.TEAM_rank_C1._SysIndex , c1, 0);
				ConfigPanel.AddTovarUNIVERSAL( TowarListLoad.TEAM_rank_C3._SysIndex , c1, 0, false, true);
			}
			
			int c2 = ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.TEAM_rank_C2._SysIndex , 0 );
			if(c2 > 0)
			{
				sum += c2;
				ConfigPanel.DecTowarUNIVERSAL( TowarListLoad.TEAM_rank_C2._SysIndex , c2, 0);
				ConfigPanel.AddTovarUNIVERSAL( TowarListLoad.TEAM_rank_C3._SysIndex , c2, 0, false, true);
			}
			
			int p1 = ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.TEAM_rank_P1._SysIndex , 0 );
			if(p1 > 0)
			{
				sum += p1;
				ConfigPanel.DecTowarUNIVERSAL( TowarListLoad.TEAM_rank_P1._SysIndex , p1, 0);
				ConfigPanel.AddTovarUNIVERSAL( TowarListLoad.TEAM_rank_P3._SysIndex , p1, 0, false, true);
			}
			
			int p2 = ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.TEAM_rank_P2._SysIndex , 0 );
			if(p2 > 0)
			{
				sum += p2;
				ConfigPanel.DecTowarUNIVERSAL( TowarListLoad.TEAM_rank_P2._SysIndex , p2, 0);
				ConfigPanel.AddTovarUNIVERSAL( TowarListLoad.TEAM_rank_P3._SysIndex , p2, 0, false, true);
			}
			
			// With nothing to promote, a message is shown. Otherwise one notice uses the
			// team_case[2] sprite and the team panel is refreshed.
			if(sum == 0)
				H_Message.ShowMessage("no_slabak","ok",null);
			else
			{
				H_Notify.AddNotify( Team_managment_new.singletone.team_case[2].sprite  , 3f , false  , "+" + sum.ToString() , false , false , true );
				Team_managment_new.singletone.Refresh();
			}
		}
		else if(func == 5)
		{
			// Deposits at most 1000 per call and keeps the deposit at or under 15000. With 1500
			// coins and 14500 deposited, amount is first cut to 1000 and then to 500. With the
			// deposit at 15000, amount is 0 and nothing moves.
			int amount = ConfigPanel.Piastr.Get();
			
			if( amount > 1000 )
				amount = 1000;
			
			if(ConfigPanel.Deposite.Get() + amount > 15000)
				amount = (15000 - ConfigPanel.Deposite.Get());
			
			if(amount != 0)
			{
				ConfigPanel.ChangePiastr( -amount , false , false );
				
				ConfigPanel.Deposite += amount;
				
				this.Bank_output.text = ConfigPanel.Deposite.Get().ToString();
			}
		}
		else if(func == 55)
		{
			// Withdraws at most 1000 per call, so with 300 deposited all 300 return to the purse.
			int amount = ConfigPanel.Deposite.Get();
			
			if( amount > 1000 )
				amount = 1000;
			
			ConfigPanel.ChangePiastr( amount , false , false );

			ConfigPanel.Deposite -= amount;
				
			this.Bank_output.text = ConfigPanel.Deposite.Get().ToString();
		}
		else if(func == 6)
		{
			// Same top-up as service 0, but for dominion ammo and to a total of 30 across store 0
			// and the town store.
			int count = ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.Free_ammo_dominion._SysIndex , 0 );
			
			count += ConfigPanel.GetTowarCountUNIVERSAL( TowarListLoad.Free_ammo_dominion._SysIndex , Events.Town_Event.SaveIndex );
			
			int differ = 30 - count;
			
			if(differ > 0)
			{
				H_Notify.AddNotify( ConfigPanel.GetIconTovar(TowarListLoad.Free_ammo_dominion ) , 5.0f, false, "+" + differ.ToString() + " " , false , false , true );
				ConfigPanel.AddTovarUNIVERSAL( TowarListLoad.Free_ammo_dominion._SysIndex , differ , 0 , false , false);
			}
		}
		else if(func == 7)
		{
			int pickedFrac = -1;
			
			// Picks a random faction other than 1, 7 and 9 whose reputation is below 950. When
			// none qualifies, pickedFrac becomes -1 and no money is taken.
			while(true)
			{
				// Random.Range(0, 9) yields 0 to 8. After each miss, all candidates are rescanned,
				// so the loop ends either on a hit or once every candidate is at 950 or more.
				pickedFrac = UnityEngine.Random.Range(0 , 9 );
				
				if( pickedFrac != 1 && pickedFrac != 7 && pickedFrac != 9 && Fractions.Frac2Player[pickedFrac].Get() < 950)
					break;
				else
				{
					bool allMaxed = true;
					for(int i=0;i<9;i++)
					{
						if(i != 1 && i != 7 && i != 9 && Fractions.Frac2Player[i].Get() < 950)
							allMaxed = false;
					}	
					
					if(allMaxed)
					{
						pickedFrac = -1;
						break;
					}
				}
			}

			// The 500 charge applies only when a faction was picked and PiastrEnought(500, true)
			// passes. The picked faction then gains 15 to 74, because the int upper bound is
			// exclusive, and faction 7 loses 5.
			if(pickedFrac != -1)
			if(ConfigPanel.PiastrEnought(500, true))
			{
				Fractions.ChangeFrac2Player( pickedFrac , UnityEngine.Random.Range(15,75) );
				Fractions.ChangeFrac2Player( 7, -5 );
					
				ConfigPanel.ChangePiastr( -500, true, false );
			}
		}
		else if(func == 8)
		{
			// For each wounded rank 1 to 5 held in store 0, the whole stack moves into the same
			// rank of one line, A, C or P. value counts the ranks moved, not the crew.
			int value = 0;
			for(int i=1;i<=5;i++)
			{
				int counter = 0;
				
				int sysIND = -1;
				
				if(i==1)
					sysIND = TowarListLoad.TEAM_rank_Wund1._SysIndex;
				else if(i==2)
					sysIND = TowarListLoad.TEAM_rank_Wund2._SysIndex;
				else if(i==3)
					sysIND = TowarListLoad.TEAM_rank_Wund3._SysIndex;
				else if(i==4)
					sysIND = TowarListLoad.TEAM_rank_Wund4._SysIndex;
				else if(i==5)
					sysIND = TowarListLoad.TEAM_rank_Wund5._SysIndex;
				
				if(sysIND != -1)
				{
					counter = ConfigPanel.GetTowarCountUNIVERSAL( sysIND , 0 );
				}
				
				if(counter != 0)
				{	
					Tovar NEW_TOVAR = null;
					
					bool A = false;
					bool C = true;
					bool P = false;
					
					// from starts at 1000 and takes the lower of Efective_Parus and Efective_Case
					// among values in [0.01, 1000). A Team_Abordage count of 1 to 4 then forces it
					// to 70. Parus wins a tie with Case, and 70 selects A only when neither
					// matches. Parus 40, Case 60 and no bonuses give P; with 3 bonuses, from is 70
					// and A is chosen. If nothing matches, C stays true from its initial value.
					float from = 1000;
					
					int Counter_bonuses = ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Abordage, 0);
					
					if(ConfigPanel.Efective_Parus < from && ConfigPanel.Efective_Parus >= 0.01f)
						from = ConfigPanel.Efective_Parus;
					
					if(ConfigPanel.Efective_Case < from && ConfigPanel.Efective_Case >= 0.01f)
						from = ConfigPanel.Efective_Case;
					
					if(Counter_bonuses < 5 && Counter_bonuses >= 1)
						from = 70f;
					
					if(ConfigPanel.Efective_Parus == from)
					{
						P = true;
						C = false;
						A = false;
					}
					else if(ConfigPanel.Efective_Case == from)
					{
						P = false;
						C = true;
						A = false;
					}
					else if(from == 70f)
					{
						P = false;
						C = false;
						A = true;
					}
					
					if(A)
					{
						if(i==1)
							NEW_TOVAR = TowarListLoad.TEAM_rank_A1;
						if(i==2)
							NEW_TOVAR = TowarListLoad.TEAM_rank_A2;
						if(i==3)
							NEW_TOVAR = TowarListLoad.TEAM_rank_A3;
						if(i==4)
							NEW_TOVAR = TowarListLoad.TEAM_rank_A4;
						if(i==5)
							NEW_TOVAR = TowarListLoad.TEAM_rank_A5;
					}
					else if(P)
					{
						if(i==1)
							NEW_TOVAR = TowarListLoad.TEAM_rank_P1;
						if(i==2)
							NEW_TOVAR = TowarListLoad.TEAM_rank_P2;
						if(i==3)
							NEW_TOVAR = TowarListLoad.TEAM_rank_P3;
						if(i==4)
							NEW_TOVAR = TowarListLoad.TEAM_rank_P4;
						if(i==5)
							NEW_TOVAR = TowarListLoad.TEAM_rank_P5;
					}
					else if(C)
					{
						if(i==1)
							NEW_TOVAR = TowarListLoad.TEAM_rank_C1;
						if(i==2)
							NEW_TOVAR = TowarListLoad.TEAM_rank_C2;
						if(i==3)
							NEW_TOVAR = TowarListLoad.TEAM_rank_C3;
						if(i==4)
							NEW_TOVAR = TowarListLoad.TEAM_rank_C4;
						if(i==5)
							NEW_TOVAR = TowarListLoad.TEAM_rank_C5;
					}	

					if(NEW_TOVAR != null)
					{
						value += 1;
						ConfigPanel.AddTovarUNIVERSAL( NEW_TOVAR._SysIndex , counter , 0 , false , false );
						
						ConfigPanel.DecTowarUNIVERSAL( sysIND , counter , 0);
						
						H_Notify.AddNotify( NEW_TOVAR.spriteIcon , 3.7f , false  , "+" + counter , false , false , true);
					}
				}
			}
			
			// value 0 means no rank held any wounded, so a message is shown instead of a refresh.
			if(value != 0)
				Team_managment_new.singletone.Refresh();
			else
				H_Message.ShowMessage("no_wunded","ok",null);
		}

	}

	/// <summary>
	/// Toggles the window. It is blocked in tournament mode and outside an active town UI, each
	/// with its own message. If the window is closed, or refreshQuests is set, it is built and
	/// shown; otherwise ConfigPanel.Singleton.Call_BACK is used.
	/// </summary>
	public void CallWindow()
	{
		if( H_Network.TournamentMode )
		{
			H_Message.ShowMessage("Exit_tournament_to_qwest","ok",null);
		}else
		if(Events.Town_Event != null && NEW_UI_aditional.singletone.UI_town.activeSelf  )
		{
		if(!MyWindow.activeSelf || refreshQuests)
		{
			// Enters a ConfigPanel sub-window and moves the selector onto config button 2.
			ConfigPanel.Singleton.EnterSubWindow();

			ConfigPanel.Singleton.SelectorCONFIG.SetActive(true);
			ConfigPanel.Singleton.SelectorCONFIG.transform.position = ConfigPanel.Singleton.buttonsCONFIG[2].transform.position;
			
			// The slider value is current over maximum artefact energy, so 30 of 120 gives 0.25.
			Artef_energy.value = ((float)ConfigPanel.__ArtefMagicCUR + 0.0f) / (float)ConfigPanel.__ArtefMagicMax;
			
			Bank_output.text = ConfigPanel.Deposite.Get().ToString();
			
			// Read once per open, and all the keys and indexes below depend on it.
			fraction = Events.InTownFortFraction;
			
			// Loops indices 0 to 8, so Fraction_spec_button needs at least 9 entries. Only the
			// current faction's button is shown, and none on map 3, where OrdenDLC is shown
			// instead.
			for(int i=0;i<9;i++)
			{
				if(Fraction_spec_button[i] != null)
					Fraction_spec_button[i].SetActive(i==fraction && NewGlobalMap.CurrentMapNumber != 3 );
			}
			
			OrdenDLC.SetActive( NewGlobalMap.CurrentMapNumber == 3 );
			
			Journal.singletone.Status_Refresh();
			
			Color _Cur_Color = Color.white;
			
			// Colour bands split below -750, below -250, below 0, below 500, and above that. The
			// text bands split every 250 from -750 to 750, so -300 gets Col_ENEM and frac_rate3.
			int _frac2player = Fractions.Frac2Player[fraction].Get();
			
			if(_frac2player < -750)
				_Cur_Color = Journal.singletone.Col_WARS;
			else if(_frac2player < -250)
				_Cur_Color = Journal.singletone.Col_ENEM;
			else if(_frac2player < 0)
				_Cur_Color = Journal.singletone.Col_NEUT;
			else if(_frac2player < 500)
				_Cur_Color = Journal.singletone.Col_FRND;
			else
				_Cur_Color = Journal.singletone.Col_ALAY;
			
			if(NewGlobalMap.CurrentMapNumber == 3)
			{
				Frac_describe.text = H_Localization.GetTextLang("frac_descDLC");
				Frac_specialization.text = H_Localization.GetTextLang("frac_specDLC");
			}
			else
			{
				Frac_describe.text = H_Localization.GetTextLang("frac_desc" + fraction.ToString());
				Frac_specialization.text = H_Localization.GetTextLang("frac_spec" + fraction.ToString());
			}
			
			// The flag is taken from Journal's Status_Flags at the faction index, after Journal
			// refreshes its status.
			FlagOnTop.sprite = Journal.singletone.Status_Flags[fraction].sprite;
			
			if(_frac2player < -750)
				ReputatoionText.text = H_Localization.GetTextLang("frac_rate1");
			else if(_frac2player < -500)
				ReputatoionText.text = H_Localization.GetTextLang("frac_rate2");
			else if(_frac2player < -250)
				ReputatoionText.text = H_Localization.GetTextLang("frac_rate3");
			else if(_frac2player < 0)
				ReputatoionText.text = H_Localization.GetTextLang("frac_rate4");
			else if(_frac2player < 250)
				ReputatoionText.text = H_Localization.GetTextLang("frac_rate5");
			else if(_frac2player < 500)
				ReputatoionText.text = H_Localization.GetTextLang("frac_rate6");
			else if(_frac2player < 750)
				ReputatoionText.text = H_Localization.GetTextLang("frac_rate7");
			else
				ReputatoionText.text = H_Localization.GetTextLang("frac_rate8");
			
			// Faction 1 has its quest buttons hidden entirely, although their states are still set
			// below.
			for(int i=0;i<qwests_buttons.Length;i++)
			{
				qwests_buttons[i].gameObject.SetActive( fraction != 1 );
			}
			
			if(_frac2player > 0)
				ReputatoionPoints.text = "+" + _frac2player.ToString();
			else
				ReputatoionPoints.text = _frac2player.ToString();
			
			// The bar takes the raw reputation value, and the Slider clamps it to its own min and
			// max.
			ReputatoionBar.value = _frac2player;
			
			// Depends on the bar's hierarchy: child 3, then its child 0, must hold an Image, which
			// receives the band colour.
			this.ReputatoionBar.transform.GetChild(3).GetChild(0).GetComponent<Image>().color = _Cur_Color;
			
			for(int i = 0 ; i < this.qwests_titles.Length ; i ++)
			{
				if(NewGlobalMap.CurrentMapNumber == 3)
					this.qwests_titles[i].text = H_Localization.GetTextLang("DLCFrac_" + fraction.ToString() + "_" + (i+1).ToString() );
				else
					this.qwests_titles[i].text = H_Localization.GetTextLang("Frac_" + fraction.ToString() + "_" + (i+1).ToString() );
				
				bool REP_OK = true;

				// Slots unlock in pairs by reputation: 0–1 from -1000, 2–3 from 0, 4–5 from 250,
				// 6–7 from 500, and 8–9 from 750. Any slot past 9 keeps REP_OK true. At reputation
				// 300, slots 0 to 5 are open.
				if(i <= 1) // -1000
					REP_OK = (Fractions.Frac2Player[fraction].Get() >= (0 - 1000));
				else if(i <= 3) // 0
					REP_OK = (Fractions.Frac2Player[fraction].Get() >= 0);
				else if(i <= 5) // 250
					REP_OK = (Fractions.Frac2Player[fraction].Get() >= 250);
				else if(i <= 7) // 500
					REP_OK = (Fractions.Frac2Player[fraction].Get() >= 500);
				else if(i <= 9) // 750
					REP_OK = (Fractions.Frac2Player[fraction].Get() >= 750);

				string ID_node = "Frac_" + this.fraction.ToString() + "_" + (i + 1).ToString();

                if(NewGlobalMap.CurrentMapNumber == 3)
                    ID_node = "DLC" + ID_node;

                // The cooldown companion event is ID_node + "_culldown", with the map 3 form built
                // separately. A slot counts as taken when either event has ENABLE 1, and the
                // cooldown's DaysTo_Block gives the remaining days.
                string ID_node_pair = ID_node + "_culldown";

                if(NewGlobalMap.CurrentMapNumber == 3)
                    ID_node_pair = "Drac_" + this.fraction.ToString() + "_" + (i + 1).ToString() + "_culldown";

                bool Q_TAKEN = false;

                int culldown = -1;

                for(int q = 0 ; q < Events.Singletone.NewEventsList.Count; q ++)
                {
                    if(Events.Singletone.NewEventsList[q].ID == ID_node && Events.Singletone.NewEventsList[q].ENABLE.Get() == 1)
                    {
                        Q_TAKEN = true;
                        break;
                    }
                }

                for(int q = 0 ; q < Events.Singletone.NewEventsList.Count; q ++)
                {
                    if(Events.Singletone.NewEventsList[q].ID == ID_node_pair && Events.Singletone.NewEventsList[q].ENABLE.Get() == 1)
                    {
                        Q_TAKEN = true;
                        culldown = Events.Singletone.NewEventsList[q].DaysTo_Block.Get();
                        break;
                    }
                }
                
				if(Q_TAKEN)
				{
                    this.qwests_buttons[i].interactable = false;
					this.qwests_available[i].text = H_Localization.GetTextLang("Taken");

                    // With days left, the "BecomeIn" text replaces "#" with a line break and every
                    // "7" with the day count, overwriting "Taken".
                    if(culldown >= 1)
                    {
                        string cull_cur_text = H_Localization.GetTextLang("BecomeIn");

                        cull_cur_text = cull_cur_text.Replace("#" , "\n");
                        cull_cur_text = cull_cur_text.Replace("7" , culldown.ToString());

                        this.qwests_available[i].text = cull_cur_text;
                    }
				}
				else
				{
					this.qwests_buttons[i].interactable = REP_OK;
					
					if(REP_OK)
					{
						this.qwests_available[i].text = H_Localization.GetTextLang("Available");
					}
					else
					{
						// The locked-slot text names the band required for that slot pair,
						// matching the thresholds above.
						if(i <= 3)
							this.qwests_available[i].text = H_Localization.GetTextLang("ForNeutral");
						else if(i <= 5)
							this.qwests_available[i].text = H_Localization.GetTextLang("ForBlago");
						else if(i <= 7)
							this.qwests_available[i].text = H_Localization.GetTextLang("ForDover");
						else if(i <= 9)
							this.qwests_available[i].text = H_Localization.GetTextLang("ForAllay");
					}
				}
			}
			
			// Shown last, after every text and slot state has been set.
			this.MyWindow.SetActive(true);
		}else
		{
			ConfigPanel.Singleton.Call_BACK();
		}
		}
		else
		{
			H_Message.ShowMessage("InTownElseJourn","ok",null);
		}
		
	}
	
	void Start()
	{
	}

	/// <summary>
	/// OnEnable and OnDisable tie the LanguageChanged subscription to the component's enabled
	/// state, so the handler is detached whenever it is disabled. Disabling also hides the top
	/// alert.
	/// </summary>
	void OnDisable()
	{
		NEW_UI_aditional.singletone.UI_top_alert.gameObject.SetActive( false );

		H_Localization.LanguageChanged -= OnLanguageChanged;
	}

    void OnEnable()
    {
        H_Localization.LanguageChanged += OnLanguageChanged;
    }

    /// <summary>
    /// Repeats CallWindow's text and slot-state pass for the stored fraction after a language
    /// change. It does not update the flag, the bar value or colour, the points text, or the bank
    /// and energy widgets.
    /// </summary>
    void OnLanguageChanged()
    {
        if(NewGlobalMap.CurrentMapNumber == 3)
        {
            Frac_describe.text = H_Localization.GetTextLang("frac_descDLC");
            Frac_specialization.text = H_Localization.GetTextLang("frac_specDLC");
        }
        else
        {
            Frac_describe.text = H_Localization.GetTextLang("frac_desc" + fraction.ToString());
            Frac_specialization.text = H_Localization.GetTextLang("frac_spec" + fraction.ToString());
        }

        int _frac2player = Fractions.Frac2Player[fraction].Get();

        if(_frac2player < -750)
            ReputatoionText.text = H_Localization.GetTextLang("frac_rate1");
        else if(_frac2player < -500)
            ReputatoionText.text = H_Localization.GetTextLang("frac_rate2");
        else if(_frac2player < -250)
            ReputatoionText.text = H_Localization.GetTextLang("frac_rate3");
        else if(_frac2player < 0)
            ReputatoionText.text = H_Localization.GetTextLang("frac_rate4");
        else if(_frac2player < 250)
            ReputatoionText.text = H_Localization.GetTextLang("frac_rate5");
        else if(_frac2player < 500)
            ReputatoionText.text = H_Localization.GetTextLang("frac_rate6");
        else if(_frac2player < 750)
            ReputatoionText.text = H_Localization.GetTextLang("frac_rate7");
        else
            ReputatoionText.text = H_Localization.GetTextLang("frac_rate8");

        for(int i = 0 ; i < this.qwests_titles.Length ; i ++)
        {
            if(NewGlobalMap.CurrentMapNumber == 3)
                this.qwests_titles[i].text = H_Localization.GetTextLang("DLCFrac_" + fraction.ToString() + "_" + (i+1).ToString() );
            else
                this.qwests_titles[i].text = H_Localization.GetTextLang("Frac_" + fraction.ToString() + "_" + (i+1).ToString() );
				
            bool REP_OK = true;

            if(i <= 1) // -1000
                REP_OK = (Fractions.Frac2Player[fraction].Get() >= (0 - 1000));
            else if(i <= 3) // 0
                REP_OK = (Fractions.Frac2Player[fraction].Get() >= 0);
            else if(i <= 5) // 250
                REP_OK = (Fractions.Frac2Player[fraction].Get() >= 250);
            else if(i <= 7) // 500
                REP_OK = (Fractions.Frac2Player[fraction].Get() >= 500);
            else if(i <= 9) // 750
                REP_OK = (Fractions.Frac2Player[fraction].Get() >= 750);

            string ID_node = "Frac_" + this.fraction.ToString() + "_" + (i + 1).ToString();

            if(NewGlobalMap.CurrentMapNumber == 3)
                ID_node = "DLC" + ID_node;

            string ID_node_pair = ID_node + "_culldown";

            if(NewGlobalMap.CurrentMapNumber == 3)
                ID_node_pair = "Drac_" + this.fraction.ToString() + "_" + (i + 1).ToString() + "_culldown";

            bool Q_TAKEN = false;

            int culldown = -1;

            for(int q = 0 ; q < Events.Singletone.NewEventsList.Count; q ++)
            {
                if(Events.Singletone.NewEventsList[q].ID == ID_node && Events.Singletone.NewEventsList[q].ENABLE.Get() == 1)
                {
                    Q_TAKEN = true;
                    break;
                }
            }

            for(int q = 0 ; q < Events.Singletone.NewEventsList.Count; q ++)
            {
                if(Events.Singletone.NewEventsList[q].ID == ID_node_pair && Events.Singletone.NewEventsList[q].ENABLE.Get() == 1)
                {
                    Q_TAKEN = true;
                    culldown = Events.Singletone.NewEventsList[q].DaysTo_Block.Get();
                    break;
                }
            }

            if(Q_TAKEN)
            {
                this.qwests_buttons[i].interactable = false;
                this.qwests_available[i].text = H_Localization.GetTextLang("Taken");

                if(culldown >= 1)
                {
                    string cull_cur_text = H_Localization.GetTextLang("BecomeIn");

                    cull_cur_text = cull_cur_text.Replace("#" , "\n");
                    cull_cur_text = cull_cur_text.Replace("7" , culldown.ToString());

                    this.qwests_available[i].text = cull_cur_text;
                }
            }
            else
            {
                this.qwests_buttons[i].interactable = REP_OK;
					
                if(REP_OK)
                {
                    this.qwests_available[i].text = H_Localization.GetTextLang("Available");
                }
                else
                {
                    if(i <= 3)
                        this.qwests_available[i].text = H_Localization.GetTextLang("ForNeutral");
                    else if(i <= 5)
                        this.qwests_available[i].text = H_Localization.GetTextLang("ForBlago");
                    else if(i <= 7)
                        this.qwests_available[i].text = H_Localization.GetTextLang("ForDover");
                    else if(i <= 9)
                        this.qwests_available[i].text = H_Localization.GetTextLang("ForAllay");
                }
            }

            this.MyWindow.SetActive(true);
        }
    }

	void Update()
	{
	
	}


}
