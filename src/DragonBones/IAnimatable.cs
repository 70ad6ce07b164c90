/*
 * Contract for objects advanced by elapsed time that hold a WorldClock.
 */
using UnityEngine;

namespace DragonBones
{
    /**
    * @private
    */
    public interface IAnimatable
    {
        void AdvanceTime(float passedTime);
        WorldClock clock
        {
            get;
            set;
        }
    }
}
