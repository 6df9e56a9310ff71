/*
 * Sways a visible foliage mesh with the wind and bends it when one of Explore's FoliageReactOnIt
 * transforms comes close. A nearby transform sets a bend target that acts like a spring. The bend
 * and a cosine wind sway are both added to the starting rotation. Work runs only while the
 * renderer is visible, so off-screen plants freeze in place.
 */
using UnityEngine;

public class Foliage : MonoBehaviour
{
    public float WindPower0to1 = 0.2f;
    private Renderer myRenderer;
    private float timerRot;
    private float startRotZ;

    private float TransportTensionAmplitudeTimer;
    private float TransportTensionDst;
    private float tensionVelocity;
    private Vector3 startRot;

    private float SoundCulldown;

    private void Awake()
    {
        myRenderer = GetComponent<Renderer>();
        timerRot = UnityEngine.Random.Range(0f, H_math.PI2);
        startRotZ = transform.rotation.eulerAngles.z;
        startRot = transform.rotation.eulerAngles;
    }

    private void FixedUpdate()
    {
        if (myRenderer.isVisible == true)
        {
            if(SoundCulldown > 0f)
            {
                SoundCulldown -= Time.fixedDeltaTime;
                if(SoundCulldown <= 0f)
                {
                    SoundCulldown = 0f;
                }
            }

            for(int i=0;i< Explore.Singletone.FoliageReactOnIt.Length; i++)
            {
                float dist = (transform.position - Explore.Singletone.FoliageReactOnIt[i].position).sqrMagnitude;
                // A squared distance under 0.0012 means roughly 0.035 units apart.
                if (dist < 0.0012f)
                {
                    // Only reactor 0 plays the leaves sound, at most once every 1.8 seconds.
                    // LandShoot moves reactor 1 to each explosion point.
                    if(i==0)
                    {
                        if(SoundCulldown <= 0f)
                        {
                            H_Sound_Music.PlayClipAt(Explore.Singletone.Leaves[UnityEngine.Random.Range(0, Explore.Singletone.Leaves.Length)], transform.position, 0.65f, 0.3f, 2f);
                            SoundCulldown = 1.8f;
                        }
                    }

                    // Bend grows as the reactor gets closer: distance 0 gives 15, and the edge
                    // gives about 14.64. Only a larger value replaces the current one, and the
                    // spring velocity is zeroed each time.
                    if (TransportTensionDst < (0.05f - dist) * 300f)
                    { 
                        TransportTensionDst = (0.05f - dist) * 300f;
                    }
                    tensionVelocity = 0f;
                }
            }

            // Outside the ±2 band the bend is pushed back toward zero. The push is 80/s² while
            // moving outward and 40/s² while already returning. Inside the band no force acts, so
            // the bend keeps its velocity.
            if(TransportTensionDst > 2f)
            {
                if(tensionVelocity<0f)
                {
                    tensionVelocity -= 40f * Time.fixedDeltaTime;
                }
                else
                {
                    tensionVelocity -= 80f * Time.fixedDeltaTime;
                }
            }
            
            if (TransportTensionDst < -2f)
            {
                if (tensionVelocity > 0f)
                {
                    tensionVelocity += 40f * Time.fixedDeltaTime;
                }
                else
                {
                    tensionVelocity += 80f * Time.fixedDeltaTime;
                }
            }
            

            TransportTensionDst += tensionVelocity * Time.fixedDeltaTime;

            // The wind phase advances at WindPower×5+2 per second, e.g. 3 at the default 0.2, and
            // wraps at H_math.PI2.
            timerRot += (WindPower0to1 * 5f + 2f) * Time.fixedDeltaTime;
            if(timerRot>H_math.PI2)
            {
                timerRot -= H_math.PI2;
            }

            // Sway amplitude is WindPower×6.5 degrees, e.g. 1.3 at the default.
            float dyRot = H_math.RADcos(timerRot) * WindPower0to1 * 6.5f;

            // Bend tilts the mesh fully around Z and by half around X.
            transform.rotation = Quaternion.Euler(startRot.x + TransportTensionDst * 0.5f, startRot.y, startRotZ + dyRot + TransportTensionDst);
        }
        
    }
}
