/*
 * Moves the material's alpha toward targetAlpha by speed per second, clamping so it stops exactly
 * at the target. At speed 0.5 a fade from 0 to 1 takes two seconds, and changing targetAlpha
 * starts a new fade.
 */
using UnityEngine;

public class VignetteController : MonoBehaviour
{
    private MeshRenderer     meshRenderer;
    public  float            speed       = .5f;
    public  float            targetAlpha = 1.0f;

    void Start()
    {
        meshRenderer = GetComponent<MeshRenderer>();
    }

    void Update()
    {
        Color color = meshRenderer.material.color;
        if (color.a != targetAlpha)
        {
            float delta = speed * Time.deltaTime;
            if (color.a < targetAlpha)
            {
                color.a += delta;
                if (color.a > targetAlpha)
                    color.a = targetAlpha;
            }
            else
            {
                color.a -= delta;
                if (color.a < targetAlpha)
                    color.a = targetAlpha;
            }

            meshRenderer.material.color = color;
        }
    }
}
