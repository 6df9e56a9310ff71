/*
 * Fires an automatic side-cannon volley from the parent Ship at a telegraphed target. The
 * Telegraph is shown only when the weapon is ready, and the ship must hold a qualifying target
 * (FracIndex at least 50 away) in it for just over 2 seconds. Firing sets a 10-second reload and
 * queues 4 balls for the player's ship or 3 for others, spaced 0.25 s apart. Every ball but the
 * last homes onto a child point of the target. The last lands in the water short of it. Each frame
 * the state steps from countdown to target check to shot queue, and nothing fires while the ship
 * is defeated.
 */
using UnityEngine;

public class AditionalCanons : MonoBehaviour
{
    public bool FrontCanons = true;

    private Telegraph MyTeleg;
    private Ship MyShip;
    private float Reload;
    /// <summary>
    /// Seconds that at least one qualifying target has stayed in the telegraph while reloaded; it
    /// resets to 0 whenever that chain breaks, so the hold must be unbroken.
    /// </summary>
    private float PrecisProc = 0f;
    public Transform MyShootPoints;
    /// <summary>
    /// Balls still to fire in the current volley; any value above 0 keeps the shot block running
    /// even after the fight UI closes.
    /// </summary>
    private int shoots = 0;
    private float SeconsShoot = 0f;
    /// <summary>
    /// Target locked for the whole volley, so later telegraph changes do not redirect balls already
    /// queued.
    /// </summary>
    private Ship TargetLinkSeconShoot = null;

    private void Start()
    {
        MyShootPoints.gameObject.SetActive(false);
        MyTeleg = GetComponent<Telegraph>();
        // The Ship is read from the parent transform, so this component has to live on a direct
        // child of the ship object.
        MyShip = transform.parent.GetComponent<Ship>();
        MyTeleg.SetVisible(false);
        MyTeleg.SetParams_Cone(7.5f, 7f);
    }
    
    private void Update()
    {
        if(MyShip.DEFEATED==false)
        {
            if (NEW_UI_aditional.singletone.UI_fight.activeSelf == true)
            {
                // Shown only when tutorial mode is off and the weapon is reloaded, and only on the
                // player's ship or on the enemy nearest the player.
                MyTeleg.SetVisible((TUT.TUT_enabled == false && Reload <= 0f && (MyShip.is_Me || T_Core.MyShip.NearestEnemyShip == MyShip)));

                if (TUT.TUT_enabled == false)
                {
                    if (Reload > 0f)
                    {
                        Reload -= Time.deltaTime;
                    }
                }
                else
                {
                    // While the tutorial runs, reload is pinned at 2 seconds, so firing can never
                    // start.
                    Reload = 2f;
                }

                if (Reload <= 0f)
                {
                    if (MyTeleg.MyTargets[0] != null || MyTeleg.MyTargets[1] != null)
                    {
                        // A target qualifies when its FracIndex differs from ours by 50 or more in
                        // either direction, e.g. 10 against 70 or 70 against 10.
                        if ((MyTeleg.MyTargets[0] != null && Mathf.Abs(MyShip.FracIndex - MyTeleg.MyTargets[0].FracIndex) >= 50) ||
                            (MyTeleg.MyTargets[1] != null && Mathf.Abs(MyShip.FracIndex - MyTeleg.MyTargets[1].FracIndex) >= 50))
                        {
                            PrecisProc += Time.deltaTime;
                        }
                        else
                        {
                            PrecisProc = 0f;
                        }
                    }
                    else
                    {
                        PrecisProc = 0f;
                    }
                }
                else
                {
                    PrecisProc = 0f;
                }

                if (PrecisProc > 2f)
                {
                    if (MyTeleg.MyTargets[0] != null || MyTeleg.MyTargets[1] != null)
                    {
                        if ((MyTeleg.MyTargets[0] != null && Mathf.Abs(MyShip.FracIndex - MyTeleg.MyTargets[0].FracIndex) >= 50) ||
                            (MyTeleg.MyTargets[1] != null && Mathf.Abs(MyShip.FracIndex - MyTeleg.MyTargets[1].FracIndex) >= 50))
                        {
                            // MyTargets[0] is preferred. Slot 1 is used only when slot 0 is empty
                            // or does not qualify; the enclosing check guarantees one of them
                            // does.
                            TargetLinkSeconShoot = MyTeleg.MyTargets[0];
                            if (MyTeleg.MyTargets[0] == null || Mathf.Abs(MyShip.FracIndex - MyTeleg.MyTargets[0].FracIndex) < 50)
                            {
                                if (MyTeleg.MyTargets[1] != null)
                                {
                                    TargetLinkSeconShoot = MyTeleg.MyTargets[1];
                                }
                            }

                            // SeconsShoot is set to 0, so the shot block below fires the first
                            // ball in this same frame.
                            Reload = 10f;
                            if (MyShip.is_Me == true)
                            {
                                shoots = 4;
                            }
                            else
                            {
                                shoots = 3;
                            }
                            SeconsShoot = 0f;
                            PrecisProc = 0f;

                            MyTeleg.SetVisible(false);
                        }
                    }
                }
            }
            else
            {
                // Outside the fight UI the reload is cleared, so the weapon is ready the moment
                // the fight resumes.
                MyTeleg.SetVisible(false);
                Reload = 0f;
            }

            if (shoots > 0)
            {
                SeconsShoot -= Time.deltaTime;
                if (SeconsShoot <= 0f)
                {
                    // The muzzle position is a random child of MyShootPoints, which Start hid, so
                    // only its child positions are used.
                    Vector3 pos = MyShootPoints.GetChild(UnityEngine.Random.Range(0, MyShootPoints.childCount)).transform.position;
                    H_Sound_Music.PlayClipAt(T_Core.MySelf.Shooting[UnityEngine.Random.Range(0, 4)], pos, 1f, 1.5f, 15f);

                    if (FrontCanons == true)
                    {
                        // Front cannons turn the muzzle effect 180 degrees from the ship's
                        // heading; rear ones use the heading unchanged.
                        Instantiate(MyShip.Shoot, pos, Quaternion.Euler(0f, MyShip.Ship_RotationCurr360 + 180f, 0f));
                    }
                    else
                    {
                        Instantiate(MyShip.Shoot, pos, Quaternion.Euler(0f, MyShip.Ship_RotationCurr360, 0f));
                    }

                    H_light.PutLight(pos, 0.5f, UnityEngine.Random.Range(9, 14), new Color(0.3686f, 0.5098f, 0.745f));
                    GameObject Ball = Instantiate(T_Core.MySelf.AllSnarTypeList[1], pos, H_math.ZeroAngle);
                    CanonBall CB = Ball.GetComponent<CanonBall>();
                    CB.Owner = MyShip;
                    CB.CanonTovar = TowarListLoad.FreeAmmoKnippel;
                    // The final ball of the volley is a deliberate miss into the water.
                    if (shoots == 1)
                    {
                        Vector3 missPoint = TargetLinkSeconShoot.transform.position;
                        // This places the point three quarters of the way from muzzle to target;
                        // e.g. a muzzle at x=0 and a target at x=4 give x=3, then up to ±0.7 of
                        // jitter is added.
                        missPoint = (missPoint * 3f + pos) / 4f;
                        missPoint.x += UnityEngine.Random.Range(-0.7F, 0.7F);
                        missPoint.y = -0.07F;
                        missPoint.z += UnityEngine.Random.Range(-0.7F, 0.7F);

                        CB.FlyToMiss = missPoint;
                        CB.FlyTo = TargetLinkSeconShoot.transform;
                        CB.ToWater = true;
                    }
                    else
                    {
                        Transform targetCanonSpounPoint = TargetLinkSeconShoot.MyShootTargets;
                        // During boarding of the target, balls aim at its crew spawn points
                        // instead of its hull targets.
                        if (TargetLinkSeconShoot.UnderAbordage != null && Explore.AbordageMode == true)
                        {
                            targetCanonSpounPoint = TargetLinkSeconShoot.CrewSpounPoints;
                        }

                        CB.FlyTo = targetCanonSpounPoint.GetChild(UnityEngine.Random.Range(0, targetCanonSpounPoint.childCount)).transform;
                        if(TargetLinkSeconShoot.UnderAbordage != null && Explore.AbordageMode == true)
                        {
                            // The LandShoot is created with shoot already true, so it never fires
                            // its own ball. Starting its timer at 1.2 makes it explode about 0.3 s
                            // later, when its timer passes 1.5. The ball's own hit effects are
                            // cleared so the impact is not drawn twice.
                            GameObject Hit = Instantiate(Explore.Singletone.HitFromShipTelegraph, CB.FlyTo.position + Vector3.up * 0.005f, H_math.ZeroAngle);
                            Hit.GetComponent<LandShoot>().shoot = true;
                            Hit.GetComponent<LandShoot>().timer = 1.2f;
                            CB.HitFX_layer1 = null;
                            CB.HitFX_layer2 = null;
                            CB.HitFX_layer3 = null;
                        }
                        CB.FlyToMiss = CB.FlyTo.position;
                        CB.target = TargetLinkSeconShoot.gameObject;
                        CB.targetAsShip = TargetLinkSeconShoot;
                        CB.ToWater = false;
                    }

                    if (MyShip.is_Me == true)
                    {
                        H_camera.ShakeRegular(2f);
                    }

                    // The next ball follows 0.25 s later; after the last one the target link is
                    // dropped.
                    SeconsShoot = 0.25f;
                    shoots -= 1;
                    if (shoots == 0)
                    {
                        TargetLinkSeconShoot = null;
                    }
                }
            }
        }
        else
        {
            // A defeated ship hides its telegraph and keeps its reload at 0.
            MyTeleg.SetVisible(false);
            Reload = 0f;
        }
    }
}
