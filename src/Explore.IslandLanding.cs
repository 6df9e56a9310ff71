/*
 * Switches the game from sailing to on-foot exploration of the current island. GoLanding is a
 * coroutine: it first tears down sea-phase state (other ships, reparented objects, high water,
 * combat flags), then shifts the island terrain, player ship and character by the horizontal
 * position of the island's PlaneToHide, and additively loads the island detail scene. After
 * waiting one frame, it places the character at the nearest exit landing, switches camera, input,
 * shadows, water and UI to exploration, and saves respawn parameters. DestroyAllShips is called
 * from it to clear every ship except the player's own and towers.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class Explore : MonoBehaviour
{
    IEnumerator GoLanding()
    {
        LandQwestWin.SetActive(false);
        NewControlling.SetZoom(false);
        BoardingFinished = false;
        PlayerDied = false;
        DestroyAllShips(); // need to destroy all free ships
        // The whole GameObject of each reparentIt component is destroyed, not just the component.
        Object[] toDestroy = FindObjectsOfType(typeof(reparentIt));
        foreach (reparentIt reparented in toDestroy)
        {
            Destroy(reparented.gameObject);
        }
        
        Attack = 0;
        DamageAction = 0;
        Events.HighWATER = false;
        T_Core.MySelf.SingletonePC.SetHighWater(false);
        if (T_Core.MySelf.SingletoneMobile)
        {
            T_Core.MySelf.SingletoneMobile.SetHighWater(false);
        }
        // WaterUltra is only adjusted when WaterQuality equals 3.
        if (H_input.WaterQuality == 3)
        {
            WaterUltra.singletone.SetWaterTo(-1);
        }
        H_Sound_Music.playTrack(-1);
        H_Core.SetSlowMo(1);
        AgrRadius = 0.42f;
        SeaReflector.enabled = false;
        CameraSetTimer        = 0;
        AbordageMode         = false;
        ForcesBar.SetActive(false);
        // The lanterns are on only when DayProc is above 20 or below 8: for example, 22 turns them
        // on and 12 turns them off.
        Fonar.SetActive((NewGlobalMap.DayProc>20)||(NewGlobalMap.DayProc<8));
        WOM_Fonar.SetActive((NewGlobalMap.DayProc > 20) || (NewGlobalMap.DayProc < 8));
        ExploreMode = true;
        FREE_EXPLORE = true;
        showAimWeight = 0;
        showRapireWeight = 0;
        Pers.SetLayerWeight(1,0);
        MiniMapDLC.SetActive(true);

        NewGlobalMap.singletone.ClearOpenWorld();

        SingletonMonoBehaviour<MapController>.Instance.SetChunksControllerActive(false);
        // Y is zeroed so the shift is horizontal only. A plane at (500, 3, -200) moves everything
        // by (500, 0, -200) and leaves heights unchanged.
        DeltaCoordWrld = currentIsland.PlaneToHide.transform.position;
        DeltaCoordWrld.y = 0;
        int count = SingletonMonoBehaviour<MapController>.Instance.GetIslandsCount();
        for (int i = 0; i < count; i++)
        {
            Island island = SingletonMonoBehaviour<MapController>.Instance.GetIsland(i);
            // Islands without a terrainIniter are skipped and keep their old coordinates.
            if (island.terrainIniter != null)
            {
                island.terrainIniter.transform.position -= DeltaCoordWrld;
            }
        }

        // The ship's target positions are shifted along with its transform, so movement toward a
        // target is not pulled back to the unshifted coordinates.
        T_Core.MyShip.PrevMustBeHere -= DeltaCoordWrld;
        T_Core.MyShip.MustBeHereSmooth -= DeltaCoordWrld;
        T_Core.MyShip.MustBeHere -= DeltaCoordWrld;

        T_Core.MyShip.transform.position -= DeltaCoordWrld;
        Personague.position -= DeltaCoordWrld;

		SingletonMonoBehaviour<RenderSettingsSaver>.Instance.SaveSettings();

		// Additive mode keeps the current scene loaded. The detail scene's objects only exist
		// after the frame ends.
		SceneManager.LoadScene(currentIsland.IslDetailsPrefab, LoadSceneMode.Additive);

		// Waiting one frame lets the additive load finish, so the steps below can reach objects
		// from the detail scene such as TerrianIniter.NearestExitLanding. The later steps must
		// stay after this yield.
		yield return null;

		currentIsland.GoLandingAditionalSetup();
        Destroy(currentIsland.NearestLanding.gameObject);
        Totems.SetActive(false);
        T_Core.MyShip.SetShipView(0);
        Explore.Singletone.Personague.gameObject.SetActive(true);
        // If the exit landing has exactly four children, the character spawns at the second child.
        // Otherwise it spawns 0.14 units to the landing's left and 0.05 units forward. Either way
        // WasPersCoord records the spawn point.
        if (TerrianIniter.NearestExitLanding.childCount == 4)
        {
            Vector3 spawnPos = TerrianIniter.NearestExitLanding.GetChild(1).position;
            Explore.Singletone.Personague.transform.position = spawnPos;
            WasPersCoord = spawnPos;
        }
        else
        {
            Vector3 spawnPos = TerrianIniter.NearestExitLanding.position - TerrianIniter.NearestExitLanding.right * 0.14f + TerrianIniter.NearestExitLanding.forward * 0.05f;
            Explore.Singletone.Personague.transform.position = spawnPos;
            WasPersCoord = spawnPos;
        }
        ExplorCamera.Rot_X = 0;
        // The character starts facing yaw -45, with the smoothed and target rotations equal so no
        // turn is animated.
        SmoothRot = Rot = -45;
        Personague.rotation = Quaternion.Euler(0,SmoothRot,0);
        H_camera.ChangeCamera("CameraEXPLORE");
        H_input.Show_Cursor();
        Cursor.lockState = CursorLockMode.None;
        T_Core.MyShip.Telegraph_LEFT.SetVisible(false);
        T_Core.MyShip.Telegraph_RIGHT.SetVisible(false);
        T_Core.MyShip.BoardingArea1.SetActive(false);
        T_Core.MyShip.BoardingArea2.SetActive(false);
        T_Core.MyShip.Ship_CurrentSpeed = 0;
        T_Core.MyShip.Ship_TargetSpeed = 0;
        T_Core.MyShip.Ship_RotationChange = 0;
        T_Core.MyShip.JunkParusRefresh();
        T_Core.MyShip.MinimizeSailsView();
        Events.Singletone.enabled = false;

        QualitySettings.shadowDistance = 1.5f;
        WeatherController.dirmain.shadowBias = 0.005f;
        // Whichever of the PC and mobile objects is active gets the exploration scale; the mobile
        // one is used when the PC object is inactive.
        if (T_Core.MySelf.SingletonePC.gameObject.activeSelf)
        {
            T_Core.MySelf.SingletonePC.transform.localScale = new Vector3(10, 3, 10);
        }
        else
        {
            T_Core.MySelf.SingletoneMobile.transform.localScale = new Vector3(10, 3, 10);
        }

        if (H_input.WaterQuality == 3)
        {
            if (AbordageMode)
            {
                WaterUltra.singletone.SetWaterTo(1);
            }
            else
            {
                WaterUltra.singletone.SetWaterTo(-1);
            }
        }

        T_Core.MySelf.SingletonePC.MyWind.Pause();

        NewGlobalMap.singletone.enabled = false;
        NewControlling.singletone.enabled = false;
        NEW_UI_aditional.singletone.enabled = false;
        NEW_UI_aditional.singletone.UI_town.SetActive(false);
        NEW_UI_aditional.singletone.UI_fight_controll.SetActive(false);
        NEW_UI_aditional.singletone.UI_fight.SetActive(false);
        NEW_UI_aditional.singletone.UI_morale.SetActive(false);
        NEW_UI_aditional.singletone.UI_artefact_btns.SetActive(false);
        NEW_UI_aditional.singletone.UI_conf.SetActive(false);
        NEW_UI_aditional.singletone.UI_journBtn.SetActive(false);
        NEW_UI_aditional.singletone.UI_SwitchToMap.SetActive(false);
        NEW_UI_aditional.singletone.UI_fight_victory_speedUP.SetActive(false);
        ShowExploreSelectScreen();
        JungleSound.Play();
        SeaAmbient.volume = 0.05f;
        BoardingSound.Stop();
        // This caches every Skeleton present after the detail scene has loaded, including ones
        // that came with it.
        Explore.AllEnemOrAllay = FindObjectsOfType(typeof(Skeleton)) as Skeleton[];
        NEW_UI_aditional.singletone.UI_Compass.SetActive(false);
        NEW_UI_aditional.singletone.UI_top_title_parent.gameObject.SetActive(false);
        NEW_UI_aditional.singletone.UI_fight_pickup.SetActive(false);

        // Respawn parameters are saved only after the character and ship have been placed in the
        // shifted coordinates.
        NewGlobalMap.singletone.SaveRespawnParameters();
        currentIsland.InitBillboardTrees();
        yield break;
    }

    /// <summary>
    /// Destroys every ship in Ship.ShipsArray except the player's ship and towers. Unity's Destroy
    /// takes effect at the end of the frame, so the array entries stay in place while the loop
    /// runs.
    /// </summary>
    void DestroyAllShips()
    {
        int count = Ship.ShipsArray.Length;
        for (int i = 0; i < count; i++)
        {
            if (Ship.ShipsArray[i] == T_Core.MyShip)
            {
                continue;
            }

            if (Ship.ShipsArray[i].IsTower)
            {
                continue;
            }

            Object.Destroy(Ship.ShipsArray[i].gameObject);
        }
    }
}
