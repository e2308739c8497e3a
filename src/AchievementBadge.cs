/*
 * Shows an achievement badge button whose lock state is drawn as sprite opacity, full when
 * unlocked and half when locked. Pressing it plays a voice line for that state, and unlocking can
 * add a scale pop and particles.
 */
using UnityEngine;

public class AchievementBadge : UIBaseButton
{
    public tk2dSprite badgeSprite;
    public int achievementIndex;
    protected ParticleSystem particles;

    protected bool isLocked = true;

    public override void Start()
    {
        // Cached before base setup; stays null when no child has a particle system, which Unlock
        // checks.
        particles = GetComponentInChildren<ParticleSystem>();

        base.Start();
    }

    public override void ExecuteButtonAction()
    {
        object[] args = new object[] { "achievementIndex", achievementIndex, ApplicationModel.CurrentPup.ToString().ToLower(), true };

        // Ignores the press while a voice line is playing, so lines never overlap.
        if (!AudioManager.GetChannel("vox").IsPlaying)
        {
            if (isLocked)
            {
                // Locked badges play the objective sound, then the locked line one second later.
                AudioManager.Play("reward_objective", 0, new TimedAction(
                    () => AudioManager.Play("achievement_locked_group", 0, args),
                    1.0f
                ));
            }
            else
            {
                AudioManager.Play("achievement_unlocked_group", 0, args);
            }
        }        
    }

    public void Unlock(bool animated = false)
    {
        var color = badgeSprite.color;
		color.a = 1;
		badgeSprite.color = color;
        isLocked = false;

        if (animated)
        {
            // Grows the sprite from 0.6 scale back to its current scale over 0.3 seconds.
            iTween.ScaleFrom(badgeSprite.gameObject,
                iTween.Hash(
                    "scale", new Vector3(0.6f, 0.6f),
                    "time", 0.3f,
                    "easeType", "easeOutBack"
                    )
            );

            if (particles != null)
            {
                particles.Play();
            }
        }
    }

    public void Lock()
    {
        var color = badgeSprite.color;
        color.a = 0.5f;
        badgeSprite.color = color;
        isLocked = true;
    }

    private string SpritePrefix
    {
        get
        {
            // Keeps the name through its last underscore, e.g. "badge_3_locked" gives "badge_3_";
            // with no underscore the result is empty.
            var spriteName = badgeSprite.CurrentSprite.name;
            var lastIndex = spriteName.LastIndexOf("_");
            return spriteName.Remove(lastIndex + 1);
        }
    }

    private string LockedSpriteName { get { return SpritePrefix + "locked"; } }
    private string UnlockedSpriteName { get { return SpritePrefix + "unlocked"; } }
}
