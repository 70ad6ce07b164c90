/*
 * Shared DragonBones types: a listener delegate taking an event type and payload, side out-codes
 * and animatable timeline kinds.
 */
namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);
	/** @private */
	internal enum OutCode
	{
		/// <summary>
		/// Powers of two, so sides combine with bitwise OR; InSide 0 sets no flag.
		/// </summary>
		InSide = 0,
		Left = 1,
		Right = 2,
		Top = 4,
		Bottom = 8
	}

	/**
	 * - The properties of the object that can be animated.
	 * @version DragonBones 5.0
	 * @language en_US
	 */
	/**
	 * - 可以进行动画驱动的对象属性。
	 * @version DragonBones 5.0
	 * @language zh_CN
	 */
	public enum TimelineType
	{
		Action = 0,

		ZOrder = 1,

		BoneAll = 10,

		BoneTranslate = 11,

		BoneRotate = 12,

		BoneScale = 13,

		SlotDisplay = 20,

		SlotColor = 21,

		SlotFFD = 22,

		AnimationTime = 40,

		AnimationWeight = 41
	}
}
