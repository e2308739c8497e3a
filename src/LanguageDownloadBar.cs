/*
 * Draws loading progress by writing a 0-to-1 "_Progress" value into the fill object's material
 * each frame.
 */
using UnityEngine;

public class LanguageDownloadBar : LoadingProgressBar {
    Material progressMaterial;

    public override void Awake()
    {
        progressMaterial = progressFillObject.GetComponent<MeshRenderer>().material;

        progressMaterial.SetFloat("_Progress", this.percent / 100);
        base.Awake();
    }

    protected override void Update()
    {
        if (progressMaterial != null)
        {
            percent = GetCurrentPercentage();
            // A zero reading is not written, so the fill keeps its last value until Reset clears
            // it.
            if (percent > 0)
            {
                progressMaterial.SetFloat("_Progress", percent / 100);
            }
        }
    }

    public override void Reset()
    {
        percent = 0;
        if (progressMaterial != null)
        {
            progressMaterial.SetFloat("_Progress", 0);
        }
    }
}
