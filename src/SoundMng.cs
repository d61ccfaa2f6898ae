/*
 * Plays short effects, each public method naming one clip under Resources/Sounds. GetInstance
 * creates the single instance on its first call and returns that same instance after. Every method
 * goes through PlaySound, which checks the sound setting, loads the clip and plays it once at the
 * world origin.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sound effects from Resources/Sounds while the sound setting is on.
/// </summary>
public class SoundMng
{
    private static SoundMng mInstance = null;

    public static SoundMng GetInstance()
    {
        if (mInstance == null)
            mInstance = new SoundMng();
        return mInstance;
    }

    private void PlaySound(string name)
    {
        // The setting is read on every call, so turning sound off or on takes effect from the next
        // effect.
        if (!CommonPreference.GetInstance().GetSoundSetting())
            return;
        // The clip is loaded on every play; PlaySoundWin loads "Sounds/win". A missing asset, or
        // one that is not an AudioClip, gives null and the effect is skipped.
        AudioClip clip = Resources.Load("Sounds/" + name, typeof(AudioClip)) as AudioClip;
        if (clip != null)
            AudioSource.PlayClipAtPoint(clip, Vector3.zero);
    }

    public void PlayPing() { PlaySound("ping"); }
    public void PlaySoundWin() { PlaySound("win"); }
    public void PlaySoundBlindChange() { PlaySound("blind_change"); }
    public void PlaySoundDanhBai() { PlaySound("danh_bai"); }
    public void PlaySoundDanhBaiIsMe() { PlaySound("danh_bai_me"); }
    public void PlaySoundFlipCard() { PlaySound("flip_card"); }
    public void PlaySoundDeal3() { PlaySound("deal_3"); }
    public void PlaySoundDeal10() { PlaySound("deal_10"); }
    public void PlaySoundDeal13() { PlaySound("deal_13"); }
    public void PlaySoundChipFly() { PlaySound("chip_fly"); }
    public void PlaySoundChipStack() { PlaySound("chip_stack"); }
    public void PlaySoundDiceOpen() { PlaySound("dice_open"); }
    public void PlaySoundJackpotBingo() { PlaySound("jackpot_bingo"); }
    public void PlaySoundJackpotSlap() { PlaySound("jackpot_slap"); }
    public void PlaySoundKoinPourOut() { PlaySound("koin_pour_out"); }
    public void PlaySoundPlateSlide() { PlaySound("plate_slide"); }
    public void PlaySoundTing() { PlaySound("ting"); }
}
