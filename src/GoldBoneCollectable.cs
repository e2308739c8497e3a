using UnityEngine;

public class GoldBoneCollectable : ScoreCollectable
{
    protected override void OnCollected()
    {
        // Golden bones also count as ordinary score through the base class.
        sceneController.OnCollectGoldenBone();

        base.OnCollected();
    }
}
