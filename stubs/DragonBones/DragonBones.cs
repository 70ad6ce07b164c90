// Stand-in for the DragonBones Unity runtime (UnityArmatureComponent, Armature, Animation,
// WorldClock, EventObject, TextureData). The art is missing, so every animation has a placeholder
// length of one second, scaled by the animation's timeScale. playTimes N
// completes after N plays; -1 and 0 loop.
using UnityEngine;

namespace DragonBones
{
    public class WorldClock { }

    public class EventObject { }

    public class TextureData { }

    public class Animation
    {
        const float PlaceholderLength = 1;
        public float timeScale = 1;
        public string lastAnimationName { get; private set; }
        bool isPlaying;
        public bool isCompleted { get; private set; }
        float position;
        int playTimes;

        public void Play(string animationName = null, int playTimes = -1) => GotoAndPlayByProgress(animationName ?? lastAnimationName, 0, playTimes);

        public void GotoAndPlayByProgress(string animationName, float progress = 0, int playTimes = -1)
        {
            lastAnimationName = animationName;
            this.playTimes = playTimes;
            position = progress * PlaceholderLength;
            isPlaying = animationName != null;
            isCompleted = false;
        }

        public void GotoAndStopByProgress(string animationName, float progress = 0)
        {
            GotoAndPlayByProgress(animationName, progress, 1);
            isPlaying = false;
        }

        /// <summary>
        /// The name is ignored and the single animation stops, whereas DragonBones stops only the
        /// named state when a name is given.
        /// </summary>
        public void Stop(string animationName = null) { isPlaying = false; }

        internal void AdvanceTime(float passedTime)
        {
            if (!isPlaying) return;
            position += passedTime * timeScale;
            if (playTimes > 0 && position >= playTimes * PlaceholderLength)
            {
                position = playTimes * PlaceholderLength;
                isPlaying = false;
                isCompleted = true;
            }
        }
    }

    public class Armature
    {
        public readonly Animation animation = new Animation();
        /// <summary>
        /// flipX has no effect here; in DragonBones it mirrors the armature.
        /// </summary>
        public bool flipX;
        public void AdvanceTime(float passedTime) => animation.AdvanceTime(passedTime);
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        [System.NonSerialized] Armature _armature;
        public Armature armature => _armature ??= new Armature();
        public Animation animation => armature.animation;

        void Update()
        {
            armature.AdvanceTime(Time.deltaTime);
        }
    }
}
