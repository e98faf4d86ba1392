/*
 * Holds the game's sound clips as arrays assigned in the Inspector and hands out a random clip
 * from the right array on request. Other code reaches it through the static Instance set in Awake,
 * then calls a selector that returns a clip, or null when the matching array is empty or the tag
 * is not recognised.
 */
using UnityEngine;

public class TPSA_Sounds : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Assigned in Awake with no check, so if several copies exist, the last one to wake replaces
    /// the others; it stays null until one has woken.
    /// </summary>
    public static TPSA_Sounds Instance;
    //Player Footsteps
    public AudioClip[] FootstepsConcrete;
    public AudioClip[] FootstepsDirty;
    public AudioClip[] FootstepsForest;
    public AudioClip[] FootstepsGravel;
    public AudioClip[] FootstepsMetal;
    public AudioClip[] FootstepsWood;
    //Player Attack & Shoot MP3 Effects
    public AudioClip[] WeaponKnifeWhoosh;
    public AudioClip[] WeaponShootFX;
    public AudioClip[] HitConcrete;
    public AudioClip[] HitWood;
    public AudioClip[] HitGravel;
    public AudioClip[] HitMetal;
    public AudioClip[] HitBody;

    public AudioClip[] PlayerPainSound;
    public AudioClip PlayerDodge;
    #endregion

    private void Awake()
    {
        Instance = this;
    }
    #region PlayerShootFx
    //Player Shotting & Attack sound effect selection
    public AudioClip SelectRandomFxAudio()
    {
        AudioClip AudioSel = null;
        if (WeaponShootFX.Length > 0)
        {
            // Random.Range with integer bounds excludes the maximum, so with three clips the index
            // is 0, 1 or 2 and never out of range.
            AudioSel = WeaponShootFX[Random.Range(0, WeaponShootFX.Length)];
        }
        return AudioSel;
    }
    #endregion

    #region PlayerHitSurface
    public AudioClip SelectHitAudio(string HitTag)
    {
        {
            AudioClip AudioSel = null;
            // Tags are matched exactly and case-sensitively; any tag not listed, such as "Dirt",
            // leaves AudioSel null, so callers must handle a missing clip.
            switch (HitTag)
            {
                case "Concrete":
                    if (HitConcrete.Length > 0)
                    {
                        AudioSel = HitConcrete[Random.Range(0, HitConcrete.Length)];
                    }
                    break;
                case "Wood":
                    if (HitWood.Length > 0)
                    {
                        AudioSel = HitWood[Random.Range(0, HitWood.Length)];
                    }
                    break;
                case "Metal":
                    if (HitMetal.Length > 0)
                    {
                        AudioSel = HitMetal[Random.Range(0, HitMetal.Length)];
                    }
                    break;
                case "Gravel":
                    if (HitGravel.Length > 0)
                    {
                        AudioSel = HitGravel[Random.Range(0, HitGravel.Length)];
                    }
                    break;
                case "Body":
                    if (HitBody.Length > 0)
                    {
                        AudioSel = HitBody[Random.Range(0, HitBody.Length)];
                    }
                    break;
                // Enemy hits reuse the HitBody clips, the same as Body.
                case "Enemy":
                    if (HitBody.Length > 0)
                    {
                        AudioSel = HitBody[Random.Range(0, HitBody.Length)];
                    }
                    break;
            }
            return AudioSel;
        }
    }
    #endregion
}
