/*
 * Throws the object as debris along a random arc with gravity of 0.8 units/s². It spins while
 * vertical speed exceeds 0.1 and bounces off the Floor height. The component disables itself on
 * its second landing, which freezes the object where it lies.
 */
using UnityEngine;

public class BoneFly : MonoBehaviour
{
    public float Floor;
    private float RotPow;
    private Vector3 Fly;
    private int Bounces = 2;

    private void Start()
    {
        Fly = new Vector3(UnityEngine.Random.Range(-0.05f, 0.07f), UnityEngine.Random.Range(-0.03f, 0.27f), UnityEngine.Random.Range(-0.07f, 0.05f));
        RotPow = UnityEngine.Random.Range(-50f, 50f);
    }
    
    private void Update()
    {
        transform.position += Fly * Time.deltaTime;
        Fly.y -= 0.8f * Time.deltaTime;

        if (Mathf.Abs(Fly.y) > 0.1f)
        {
            transform.RotateAround(Vector3.right + Vector3.up, 10f * Time.deltaTime);
        }

        if (transform.position.y < Floor && Fly.y < 0f)
        {
            Bounces -= 1;
            if (Bounces == 0)
            {
                enabled = false;
            }
            
            // Each floor hit reverses the fall and keeps a tenth of the speed; e.g. a fall at
            // y=-0.5 rebounds at 0.05.
            Fly.y = -Fly.y * 0.1f;
            Fly.x *= 0.1f;
            Fly.z *= 0.1f;
        }
    }
}
