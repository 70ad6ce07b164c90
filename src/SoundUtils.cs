/*
 * Static wrappers play named sound resources through SoundManager. Background music is gated by
 * GameData.MusicState and effects by GameData.SoundState. Footsteps go through SoundManager's
 * PlayOnlySe channel and are stopped through StopOnlySeSlow.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class SoundUtils {
    /// <summary>
    /// This class only ever sets the flag and never clears it, so repeated PlayBg calls request the
    /// track just once.
    /// </summary>
    static bool mIsPlayingBg = false;

    public SoundUtils()
    {
    }

    static public void PlayBg(){
        // When music is off the call returns without setting the flag, so a later call after music
        // is enabled still starts the track.
        if (!GameData.MusicState){
            return;
        }
        if (!mIsPlayingBg)
        {
            SoundManager.Instance.PlayBacksound("Sound/woc_sound_bg", true);
            mIsPlayingBg = true;
        }
    }

    public static void SetCanPlayBackSound(bool state){
        SoundManager.Instance.SetCanPlayBackSound(state);
    }

    static public void PlayStart(){
        if (!GameData.SoundState)
        {
            return;
        }
        SoundManager.Instance.Play("Sound/woc_sound_start");
    }

    static public void PlayClick(){
        if (!GameData.SoundState)
        {
            return;
        }
        SoundManager.Instance.Play("Sound/woc_sound_click");
    }

    static public void PlayClose(){
        if (!GameData.SoundState)
        {
            return;
        }
        SoundManager.Instance.Play("Sound/woc_sound_close");
    }

    static public void PlayGameOver(){
        if (!GameData.SoundState)
        {
            return;
        }
        SoundManager.Instance.Play("Sound/woc_sound_gameover");
    }

    static public void PlayGetCoin(){
        if (!GameData.SoundState)
        {
            return;
        }
        SoundManager.Instance.Play("Sound/woc_sound_getcoin");
    }

	static public void PlayDropCoin(){
		if (!GameData.SoundState)
		{
			return;
		}
		SoundManager.Instance.Play("Sound/woc_sound_dropcoin");
	}
	
	static public void PlayCharblock(){
		if (!GameData.SoundState)
		{
			return;
		}
		SoundManager.Instance.Play("Sound/woc_sound_charblock");
	}
	
	static public void PlayFoot(){
		if (!GameData.SoundState)
		{
			return;
		}
		SoundManager.Instance.Play("Sound/woc_sound_foot");
	}
	
	static public void PlayPutCoin(){
		if (!GameData.SoundState)
		{
			return;
		}
		SoundManager.Instance.Play("Sound/woc_sound_putcoin");
	}
	
	/// <summary>
	/// Chooses the footstep by character: the frog has its own sound, snail, earthworm and
	/// caterpillar share one, and every other character uses the leg sound, each played with true.
	/// </summary>
	static public void PlayCharFoot(){
		if (!GameData.SoundState)
		{
			return;
		}
		if (GameData.SelectTheme == GameData.CharacterType.Frog){
			SoundManager.Instance.PlayOnlySe("Sound/woc_sound_frogfoot",true);
		}else if (GameData.SelectTheme == GameData.CharacterType.Snail || GameData.SelectTheme == GameData.CharacterType.Earthworm ||
			GameData.SelectTheme == GameData.CharacterType.Caterpillar){
			SoundManager.Instance.PlayOnlySe("Sound/woc_sound_charfoot",true);
		}else{
			SoundManager.Instance.PlayOnlySe("Sound/woc_sound_legfoot",true);
		}
	}
	
	static public void StopCharFoot(){
		if (!GameData.SoundState)
		{
			return;
		}
		SoundManager.Instance.StopOnlySeSlow();
	}
	
	static public void PlayGainCoin(){
		if (!GameData.SoundState)
		{
			return;
		}
		SoundManager.Instance.Play("Sound/woc_sound_gaincoins");
	}
}
