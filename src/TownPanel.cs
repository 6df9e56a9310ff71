/*
 * Fills the town screen's header from the static town state in Events when the panel is enabled,
 * and clears it when the panel is disabled. OnEnable sets the title, faction name and price-offer
 * badge, and closes the panel itself if no town is set or the save index is -1. OnDisable restores
 * the ship's layer and clears the texts, and OnLanguageChanged, subscribed only while the panel is
 * enabled, re-reads the localized title and faction.
 */
using UnityEngine;
using UnityEngine.UI;


public class TownPanel : MonoBehaviour {
	
	void OnEnable(){


		H_Localization.LanguageChanged+=OnLanguageChanged;
		
		// The ship is moved to layer 11 while the panel is open, and OnDisable sets it back to 12.
		T_Core.MyShip.gameObject.layer=11;
		if(Events.Singletone!=null){
			ConfigPanel.Singleton.OffersOutput.transform.parent.gameObject.SetActive(false);
			//===Fract and top
			if(Events.Town_Event==null){
				// Deactivating here from OnEnable runs OnDisable, which unsubscribes and clears
				// the header.
				gameObject.SetActive(false);
			}else{
				
				NEW_UI_aditional.singletone.UI_top_title.text=H_Localization.GetTextLang(Events.Town_Event.NAME,string.Empty);
				if(Events.InTownFortFraction!=-1){
					NEW_UI_aditional.singletone.UI_fraction.text=H_Localization.GetTextLang("fracName"+Events.InTownFortFraction.ToString(),string.Empty);

					ConfigPanel.Singleton.CountAvailableQwests();
					
				}
				//WHERE..and offers count
				if(Events.InTown_SAVEINDEX==-1){
					gameObject.SetActive(false);
				}else{
					// Rounding absorbs float error: 1.2 gives 120 and shows "+20%" in red, 0.85
					// gives 85 and shows "-15%" in green because a negative int prints its minus,
					// and exactly 100 hides the badge.
					int _offers=Mathf.RoundToInt(Events.InTown_serv_OFFER*100f);
					if(_offers!=100)
					{
						ConfigPanel.Singleton.OffersOutput.transform.parent.gameObject.SetActive(true);
						if(_offers>100)
						{
							ConfigPanel.Singleton.OffersOutput.text="+"+(_offers-100).ToString()+"%";
							ConfigPanel.Singleton.OffersOutput.color=new Color32(255,37,0,255);//red
							ConfigPanel.Singleton.OffersOutput.transform.parent.GetComponent<Image>().color=new Color32(255,0,0,(227));//red
						}else{
							ConfigPanel.Singleton.OffersOutput.text=(_offers-100).ToString()+"%";
							ConfigPanel.Singleton.OffersOutput.color=new Color32(186,255,107,255);//green
							ConfigPanel.Singleton.OffersOutput.transform.parent.GetComponent<Image>().color=new Color32(19,255,0,(227));//green

						}
					}else{
						ConfigPanel.Singleton.OffersOutput.transform.parent.gameObject.SetActive(false);
					}
				}
				
			}
			
			ConfigPanel.CalculateShipParametrs(true,true);
		}
	}
	
	void OnDisable(){

		H_Localization.LanguageChanged-=OnLanguageChanged;

		if(T_Core.MyShip!=null){
			T_Core.MyShip.gameObject.layer=12;
		}
		ConfigPanel.Singleton.AvailableQwestsCounter.gameObject.SetActive(false);
		ConfigPanel.Singleton.OffersOutput.transform.parent.gameObject.SetActive(false);

		// The chained assignment clears both the title and the faction text.
		NEW_UI_aditional.singletone.UI_top_title.text=NEW_UI_aditional.singletone.UI_fraction.text=string.Empty;
	}

	private void OnLanguageChanged(){
		//update top caption & fraction
		if(Events.InTown && Events.Town_Event != null){
			NEW_UI_aditional.singletone.UI_top_title.text=H_Localization.GetTextLang(Events.Town_Event.NAME,string.Empty);
		}
		if(Events.InTownFortFraction != -1){
			NEW_UI_aditional.singletone.UI_fraction.text=H_Localization.GetTextLang("fracName"+Events.InTownFortFraction.ToString(),string.Empty);
		}

	}

}
