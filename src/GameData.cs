/*
 * The game's state. What must survive a restart is kept in PlayerPrefs through properties; the
 * running round's values are plain statics. Character indexes follow the path arrays: 0 mice,
 * 1 bee, 2 frog, 3 dragonfly, 4 caterpillar, 5 earthworm, 6 hedgehog, 7 snail, 8 spider.
 */
using UnityEngine;
using System;

public class GameData
{
	public enum CharacterType
	{
		Rat,
		Bee,
		Frog,
		Dragonfly,
		Caterpillar,
		Earthworm,
		Hedgehog,
		Snail,
		Spider
	}

	public const int CharacterMaxNum = 9;

	/// <summary>
	/// Display size of each character on the select screen, never under its floor of 60.
	/// </summary>
	public static float[] MaxSizeArray = new float[] { 160f, 150f, 160f, 140f, 170f, 170f, 160f, 160f, 150f };

	// The running round.
	public static int TempCoin;
	public static int TempScore;
	public static int GameScore;
	public static bool HasReviveAD = true;
	public static bool ReStart;
	public static float DeathTime;
	public static int DeathDifficulty = 1;
	public static int ContinuityDieTime;

	public static int Coin
	{
		get { return PlayerPrefs.GetInt("Coin", 0); }
		set { PlayerPrefs.SetInt("Coin", value); }
	}

	public static int BestScore
	{
		get { return PlayerPrefs.GetInt("BestScore", 0); }
		set { PlayerPrefs.SetInt("BestScore", value); }
	}

	public static int LastGameScore
	{
		get { return PlayerPrefs.GetInt("LastGameScore", 0); }
		set { PlayerPrefs.SetInt("LastGameScore", value); }
	}

	public static int UseCoin
	{
		get { return PlayerPrefs.GetInt("UseCoin", 0); }
		set { PlayerPrefs.SetInt("UseCoin", value); }
	}

	public static int SelectThemeIndex
	{
		get { return PlayerPrefs.GetInt("SelectThemeIndex", 0); }
		set { PlayerPrefs.SetInt("SelectThemeIndex", value); }
	}

	public static CharacterType SelectTheme
	{
		get { return (CharacterType)SelectThemeIndex; }
	}

	public static bool SoundState
	{
		get { return PlayerPrefs.GetInt("SoundState", 1) == 1; }
		set { PlayerPrefs.SetInt("SoundState", value ? 1 : 0); }
	}

	public static bool MusicState
	{
		get { return PlayerPrefs.GetInt("MusicState", 1) == 1; }
		set { PlayerPrefs.SetInt("MusicState", value ? 1 : 0); }
	}

	public static bool VibrationState
	{
		get { return PlayerPrefs.GetInt("VibrationState", 1) == 1; }
		set { PlayerPrefs.SetInt("VibrationState", value ? 1 : 0); }
	}

	/// <summary>
	/// True until the first-play tutorial is finished or skipped.
	/// </summary>
	public static bool GuideState
	{
		get { return PlayerPrefs.GetInt("GuideState", 1) == 1; }
		set { PlayerPrefs.SetInt("GuideState", value ? 1 : 0); }
	}

	/// <summary>
	/// True until the first-run unlock guide is finished.
	/// </summary>
	public static bool FirstLotteryState
	{
		get { return PlayerPrefs.GetInt("FirstLotteryState", 1) == 1; }
		set { PlayerPrefs.SetInt("FirstLotteryState", value ? 1 : 0); }
	}

	public static int RemainHour
	{
		get { return PlayerPrefs.GetInt("RemainHour", 0); }
		set { PlayerPrefs.SetInt("RemainHour", value); }
	}

	public static int RemainMinute
	{
		get { return PlayerPrefs.GetInt("RemainMinute", 0); }
		set { PlayerPrefs.SetInt("RemainMinute", value); }
	}

	/// <summary>
	/// 1 while the coin video may be watched, 0 during its countdown.
	/// </summary>
	public static int VideoAvailable
	{
		get { return PlayerPrefs.GetInt("VideoAvailable", 1); }
		set { PlayerPrefs.SetInt("VideoAvailable", value); }
	}

	/// <summary>
	/// DateTime ticks of the select screen's last close, as text.
	/// </summary>
	public static string LastDate
	{
		get { return PlayerPrefs.GetString("LastDate", "0"); }
		set { PlayerPrefs.SetString("LastDate", value); }
	}

	public static DateTime DailyRewardDate
	{
		set { PlayerPrefs.SetString("DailyRewardDate", value.ToString()); }
	}

	public static void ChangeCoin(int num)
	{
		Coin += num;
	}

	/// <summary>
	/// True when the character is unlocked; the mice (0) are unlocked from the start.
	/// </summary>
	public static bool IsThemeUnLock(int theme)
	{
		return PlayerPrefs.GetInt("ThemeUnLock" + theme, theme == 0 ? 1 : 0) == 1;
	}

	public static void SetThemeLockState(int theme, bool unLock)
	{
		PlayerPrefs.SetInt("ThemeUnLock" + theme, unLock ? 1 : 0);
	}

	public static int GetThemeBestScore(int theme)
	{
		return PlayerPrefs.GetInt("ThemeBestScore" + theme, 0);
	}

	/// <summary>
	/// Raises the overall best and the selected character's best to the score where it beats them.
	/// </summary>
	public static void UpdateBestScore(int score)
	{
		if (score > BestScore) {
			BestScore = score;
		}
		if (score > GetThemeBestScore(SelectThemeIndex)) {
			PlayerPrefs.SetInt("ThemeBestScore" + SelectThemeIndex, score);
		}
	}
}
