/*
 * Enumerations used across the DragonBones runtime: offset, display, action, armature,
 * bounding-box, blend, fade-out, tween and sorting modes. TweenState has no access modifier, so it
 * is internal to the assembly while the rest are public.
 */
namespace DragonBones {
	/**
	 * - Offset mode.
	 * @version DragonBones 5.5
	 * @language en_US
	 */
	/**
	 * - 偏移模式。
	 * @version DragonBones 5.5
	 * @language zh_CN
	 */
	public enum OffsetMode
	{
		None = 0,

		Additive = 1,

		Override = 2
	}

	public enum DisplayType
	{
		/// <summary>
		/// -1 means no kind, kept apart from 0, which is a real kind here.
		/// </summary>
		None = -1,
		Image = 0,
		Armature = 1,
		Mesh = 2,
		BoundingBox = 3
	}

	public enum ActionType
	{
		Play = 0,

		Frame = 10,

		Sound = 11
	}

	/**
	 * @private
	 */
	public enum ArmatureType
	{
		None = -1,
		Armature = 0,
		MovieClip = 1,
		Stage = 2
	}

	public enum BoundingBoxType
	{
		None = -1,
		Rectangle = 0,
		Ellipse = 1,
		Polygon = 2
	}

	/**
	 * @private
	 */
	public enum BlendMode
	{
		Normal = 0,
		Add = 1,
		Alpha = 2,
		Darken = 3,
		Difference = 4,
		Erase = 5,
		HardLight = 6,
		Invert = 7,
		Layer = 8,
		Lighten = 9,
		Multiply = 10,
		Overlay = 11,
		Screen = 12,
		Subtract = 13
	}

	/**
	 * @private
	 */
	public enum AnimationFadeOutMode
	{
		None = 0,
		SameLayer = 1,
		SameGroup = 2,
		SameLayerAndGroup = 3,
		All = 4,
		Single = 5
	}


	/**
	 * @private
	 */
	public enum TweenType
	{
		None = 0,
		Line = 1,
		Curve = 2,
		QuadIn = 3,
		QuadOut = 4,
		QuadInOut = 5
	}

	/**
	 * @private
	 */
	enum TweenState
	{
		None = 0,
		Once = 1,
		Always = 2
	}

	/**
	 * @private
	 */
	public enum SortingMode
	{
		/// <summary>
		/// Chooses between sorting by Z and sorting by order.
		/// </summary>
		SortByZ = 0,
		SortByOrder = 1
	}
}
