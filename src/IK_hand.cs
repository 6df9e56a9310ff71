/*
 * Drives the animator's left-hand IK and head look-at. While a shoot signal is active, the hand
 * goes to an aiming point; otherwise it follows targ. Strength comes from the static WeightIK, so
 * every instance uses the same weight.
 */
using UnityEngine;

public class IK_hand : MonoBehaviour
{
    private Animator myAnimator;

    public Transform targ;

    public static float WeightIK = 0;

    private void Start ()
    {
        myAnimator = GetComponent<Animator>();
    }

    private void Update ()
    {
    }

    private void OnAnimatorIK ()
    {
        if (H_Core.Pause == false)
        {
           
            // Any one of these four signals switches the hand to the aiming pose.
            if ((H_input.Downed[1] == true) ||
                (H_input.Gamepad_Downed[H_input.singletone.Gamepad_Map[13]] == true) ||
                (Explore.MinShootTimer != 0f)||
                (Explore.Singletone.UIBTN_SignalShoot==true))
            {
                // The aim point sits 0.476 units (2×0.238) from the body along forward, nudged
                // 0.15 to the right. Its height drops by 0.035 per unit of RotCZ above 5; e.g.
                // RotCZ 5 gives no vertical offset.
                myAnimator.SetIKPosition(AvatarIKGoal.LeftHand, transform.position + new Vector3(transform.forward.x + (transform.right.x * 0.15F), transform.forward.y - ((Explore.RotCZ - 5F) * 0.035F), transform.forward.z + (transform.right.z * 0.15F)) * 2F * 0.238f);
            }
            else
            {
                myAnimator.SetIKPosition(AvatarIKGoal.LeftHand, targ.position);
            }

            myAnimator.SetIKPositionWeight(AvatarIKGoal.LeftHand, WeightIK);

            myAnimator.SetLookAtPosition(targ.position + transform.right * 0.02f);
            // Look-at strength is held at 55% of the hand weight.
            myAnimator.SetLookAtWeight(WeightIK * 0.55f);
        }
    }
}
