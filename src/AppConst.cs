public class AppConst
{
	/// <summary>
	/// Folder of the character prefabs; a character's name follows it.
	/// </summary>
	public const string DBCharResPath = "Prefabs/DBChar/";
}
