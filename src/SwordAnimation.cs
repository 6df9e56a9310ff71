/*
 * Plays a timed reveal of ten decor pieces. On enable it hides each piece, resets it to its start
 * Z rotation and plays a sound; each frame it shows the pieces whose delay has passed and eases
 * their rotation toward the end angle. Every array needs at least ten entries.
 */
using UnityEngine;

public class SwordAnimation : MonoBehaviour
{
    public Transform[] Decor;
    public float[] Rot_Start, Rot_Fin;
    public AudioClip OldAchiveSound;
    private float[] Rot_Curr = new float[10];
    private float Elapsed;

    void OnEnable()
    {
        for (int i = 0; i < 10; i++)
        {
            Decor[i].gameObject.SetActive(false);
            Decor[i].localRotation = Quaternion.Euler(0, 0, Rot_Start[i]);
            Rot_Curr[i] = Rot_Start[i];
        }

        // Resetting Elapsed here makes each enable replay the whole sequence.
        Elapsed = 0;
        H_Sound_Music.PlayClipAt(OldAchiveSound, Vector3.zero, 1, 3, 25);
    }

    void Update()
    {
        Elapsed += Time.deltaTime;

        for (int i = 0; i < 10; i++)
        {
            // Piece 0 starts at once, 1 after 0.25 s, 4 and 7 after 0.6 s, 3 and 6 after 0.7 s, 2
            // and 5 after 0.8 s, 8 and 9 after 1.1 s.
            if (i == 0 ||
                (i == 1 && Elapsed > 0.25f) ||
                ((i == 2 || i == 5) && Elapsed > 0.8f) ||
                ((i == 3 || i == 6) && Elapsed > 0.7f) ||
                ((i == 4 || i == 7) && Elapsed > 0.6f) ||
                (i >= 8 && Elapsed > 1.1f))
            {
                Decor[i].gameObject.SetActive(true);
                // Rot_Curr keeps the angle between frames while the Flow and Fade calls move it
                // toward Rot_Fin.
                H_math.Flow(ref Rot_Curr[i], Rot_Fin[i], 1, 2, false);
                H_math.Flow(ref Rot_Curr[i], Rot_Fin[i], 2, 3, false);
                H_math.Fade(ref Rot_Curr[i], Rot_Fin[i], 3, false);

                Decor[i].localRotation = Quaternion.Euler(0, 0, Rot_Curr[i]);
            }
        }
    }
}
