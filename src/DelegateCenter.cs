/*
 * Static delegate fields act as global event hooks: one part of the game assigns handlers and
 * another invokes them, for example when spending gold or selecting or unlocking a theme. Each
 * field starts null, so callers must check for null before invoking.
 */
using UnityEngine;

public class DelegateCenter
{
	public delegate void UseGoldDelegate(int gold);
	public static UseGoldDelegate onUseGold = null;

	public delegate void SelectThemeDelegate(int theme);
	public static SelectThemeDelegate onSelectTheme = null;

	public delegate void UnLockThemeDelegate(int theme);
	public static UnLockThemeDelegate onUnLockTheme = null;

	public delegate void CharMoveDelegate();
	public static CharMoveDelegate onCharMove = null;

	public delegate void GuideFiveDelegate(bool state);
	public static GuideFiveDelegate onGuideFive = null;

	public delegate void CharMoveReviveDelegate();
	public static CharMoveReviveDelegate onCharMoveRevive = null;

	public delegate void ExtraCoinsDelegate();
	public static ExtraCoinsDelegate onExtraCoins = null;
}
