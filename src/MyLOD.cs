/*
 * Cross-fades between a full mesh and a camera-facing billboard by squared camera distance, using
 * each material's _ICutoff. Both fade values come from one scaled offset c, so only one side fades
 * at a time. Both are shown only in the band where that offset lies between -1 and 1.
 */
using UnityEngine;

public class MyLOD : MonoBehaviour
{
    public float LOD_jump;
    public GameObject NotLOLDED;
    public Renderer BBoard;
    public MeshRenderer GetFadeInMtrl;
    private Material FadeIn;
    private Material FadeOut;
    private MaterialPropertyBlock fadeInProps;
    private MaterialPropertyBlock fadeOutProps;
    private float cutoff;
    public float oldCutoffMesh = 0.5f;
    public float oldCutoffBillboard = 0.5f;

    private void Start()
    {
        fadeInProps = new MaterialPropertyBlock();
        fadeOutProps = new MaterialPropertyBlock();

        // Runs once here; later updates come from FoliageDestr, each frame.
        CallUpdate();
    }

    public void CallUpdate()
    {
        float sqrdist = (BBoard.transform.position - H_camera.CurCamera.transform.position).sqrMagnitude;
        // c is (squared distance − LOD_jump) × 1.8; e.g. LOD_jump 4 and squared distance 4.3 give
        // c=0.54.
        float c = sqrdist - LOD_jump;
        c *= 1.8f;
        // That example gives a mesh cutoff of 0.77, while the billboard stays at 0.5. The mesh
        // hides at c≥1, i.e. about 0.556 beyond LOD_jump.
        cutoff = 0.5f + c * 0.5f;
        if (cutoff < 0.5f)
        {
            cutoff = 0.5f;
        }
        // Blocks are written only on change. Both cached values start at 0.5, so a first result of
        // 0.5 leaves the authored state untouched.
        if (cutoff != oldCutoffMesh)
        {
            oldCutoffMesh = cutoff;

            if (cutoff >= 0.5f && cutoff <= 1f)
            {
                fadeInProps.SetFloat("_ICutoff", cutoff);
                GetFadeInMtrl.SetPropertyBlock(fadeInProps);
            }

            if (cutoff < 1f)
            {
                if (NotLOLDED.activeSelf == false)
                {
                    NotLOLDED.SetActive(true);
                }
            }
            else
            {
                if (NotLOLDED.activeSelf == true)
                {
                    NotLOLDED.SetActive(false);
                }
            }

        }

        // The billboard fades the other way: at c≤-1 its cutoff reaches 1 and it is disabled.
        cutoff = 0.5f - c * 0.5f;
        if (cutoff < 0.5f)
        {
            cutoff = 0.5f;
        }

        if (cutoff != oldCutoffBillboard)
        {
            oldCutoffBillboard = cutoff;

            if (cutoff >= 0.5f && cutoff <= 1f)
            {
                fadeOutProps.SetFloat("_ICutoff", cutoff);
                BBoard.SetPropertyBlock(fadeOutProps);
            }

            if (cutoff < 1f)
            {
                if (BBoard.enabled == false)
                {
                    BBoard.enabled = true;
                }
            }
            else
            {
                if (BBoard.enabled == true)
                {
                    BBoard.enabled = false;
                }
            }
        }

        if(BBoard.enabled == true)
        {
            // Only yaw is copied, so the billboard turns with the camera but stays upright.
            BBoard.transform.rotation = Quaternion.Euler(0f, H_camera.CurCamera.transform.rotation.eulerAngles.y, 0f);
        }
    }
}
