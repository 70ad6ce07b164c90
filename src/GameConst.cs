public class GameConst
{
	/// <summary>
	/// Width of the canvas in canvas units, and its ratio to the 1080-wide design.
	/// </summary>
	public const float CanvasWidth = 1080f;
	public const float CanvasScaleX = CanvasWidth / 1080f;

	/// <summary>
	/// Select-screen item of each character, in character index order.
	/// </summary>
	public static string[] SrcollItemPathArray = new string[]
	{
		"Prefabs/SelectItem/mice",
		"Prefabs/SelectItem/bee",
		"Prefabs/SelectItem/frog",
		"Prefabs/SelectItem/dragonfly",
		"Prefabs/SelectItem/caterpillar",
		"Prefabs/SelectItem/earthworm",
		"Prefabs/SelectItem/hedgehog",
		"Prefabs/SelectItem/snail",
		"Prefabs/SelectItem/spider",
	};
}
