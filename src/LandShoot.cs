/*
 * Shows a shell landing on the explore map. After 1.1 s on its timer it fires one visual ball from
 * the player's ship or from the fort at this spot. After 1.5 s it explodes and destroys itself. A
 * hit high enough (outside free exploration) damages the fort; any other hit splash-damages the
 * ground and bends nearby foliage. A creator that sets shoot to true skips the ball, and can
 * shorten the wait by presetting timer.
 */
using UnityEngine;

public class LandShoot : MonoBehaviour
{
    public float timer;
    public bool FromFort;
    public bool shoot;

    private void Start()
    {
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if (!shoot && timer > 1.1f)
        {
            shoot = true;
            // The muzzle defaults to one of the player ship's shoot points and is replaced by a
            // fort child when FromFort is set.
            Vector3 pos = T_Core.MyShip.MyShootPoints.GetChild(UnityEngine.Random.Range(0, (int)T_Core.MyShip.MyShootPointCount)).transform.position;
            if (FromFort == true)
            {
                pos = Explore.FortShootFrom.transform.GetChild(UnityEngine.Random.Range(0, Explore.FortShootFrom.transform.childCount)).transform.position;
            }

            H_Sound_Music.PlayClipAt(T_Core.MySelf.Shooting[UnityEngine.Random.Range(0, 4)], pos, 1f, 3.0f, 15f);
            if (FromFort == true)
            {
                Instantiate(T_Core.MyShip.Shoot, pos, Quaternion.Euler(0f, -180f, 0f));
            }
            else
            {
                Instantiate(T_Core.MyShip.Shoot, pos, Quaternion.Euler(0f, -359f, 0f));
            }

            H_light.PutLight(pos, 1.5f, UnityEngine.Random.Range(9, 14), new Color(0.3686f, 0.5098f, 0.745f));
            GameObject ballObject = Instantiate(T_Core.MySelf.AllSnarTypeList[0], pos, H_math.ZeroAngle);
            CanonBall ball = ballObject.GetComponent<CanonBall>();

            // The ball flies toward this spot and drops into it with no water sound or effect, so
            // it only shows the incoming shot.
            ball.FlyToMiss = transform.position;
            ball.FlyTo = Explore.Singletone.Personague;
            ball.ToWater = true;
            ball.ToWaterNoSoundOrFx = true;
        }

        if (timer > 1.5f)
        {
            // Above y 0.55188, and outside free exploration, the impact counts as a fort hit;
            // Random.Range(2, 4) takes 2 or 3 HP.
            if (transform.position.y > 0.55188f && Explore.Singletone.FREE_EXPLORE == false)
            {
                Instantiate(Explore.Singletone.ExplosionPrefabHuge, transform.position, H_math.ZeroAngle);
                H_light.PutLight(transform.position + Vector3.up * 0.002f, 0.595f, 5f, (Color.white + Color.red + Color.yellow) * 0.333f);
                Explore.LandFortHP -= UnityEngine.Random.Range(2, 4);
                Destroy(gameObject);
                H_camera.ShakeOnce(3f);
            }
            else
            {
                Instantiate(Explore.Singletone.HitFromShip, transform.position, Quaternion.Euler(270f, 0f, 0f));
                H_light.PutLight(transform.position + Vector3.up * 0.002f, 0.595f, 5f, (Color.white + Color.red + Color.yellow) * 0.333f);
                Explore.Singletone.SplashDamage(transform.position, 0.13f, 60f, false);
                // Moving foliage reactor 1 here makes nearby Foliage bend from the blast.
                Explore.Singletone.FoliageReactOnIt[1].transform.position = transform.position;
                Destroy(gameObject); 
                H_camera.ShakeOnce(4f);
            }

            // Destroy takes effect at the end of the frame, so transform.position is still valid
            // for this sound.
            H_Sound_Music.PlayClipAt(Explore.Singletone.Explosions[UnityEngine.Random.Range(0, Explore.Singletone.Explosions.Length)], transform.position, 1f, 1.5f, 10f);
        }
    }
}
