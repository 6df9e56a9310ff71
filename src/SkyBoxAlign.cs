/*
 * Keeps this object centred on the current camera, 0.07 below it, after each frame's movement, and
 * exposes its renderer statically.
 */
using UnityEngine;

public class SkyBoxAlign : MonoBehaviour
{
    public static MeshRenderer MyRenderer;

    void Awake()
    {
        MyRenderer = GetComponent<MeshRenderer>();
    }

    void LateUpdate()
    {
        transform.position = H_camera.CurCamera.transform.position - Vector3.up * 0.07f;
    }
}
