/*
 * Armature display proxy: dispatches EventObject events, exposes its Armature and Animation, and
 * has DBInit, DBClear, DBUpdate and Dispose(bool) hooks.
 */
using UnityEngine;

namespace DragonBones
{
    /**
    * @private
    */
    public interface IArmatureProxy: IEventDispatcher<EventObject>
    {
        void DBInit(Armature armature);
        void DBClear();
        void DBUpdate();
        /// <summary>
        /// The flag selects whether the proxy itself is disposed too.
        /// </summary>
        void Dispose(bool disposeProxy);

        /**
         * - The armature.
         * @version DragonBones 4.5
         * @language en_US
         */
        /**
         * - 骨架。
         * @version DragonBones 4.5
         * @language zh_CN
         */
        Armature armature { get; }

        /**
         * - The animation player.
         * @version DragonBones 4.5
         * @language en_US
         */
        /**
         * - 动画播放器。
         * @version DragonBones 4.5
         * @language zh_CN
         */
        Animation animation { get; }
    }
}
