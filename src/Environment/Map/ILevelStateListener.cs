/*
 * Observer that receives both the previous and the new LevelState when a level changes state.
 */
using System;

using UnityEngine;

namespace Assets.Scripts.Environment.Map {
    public interface ILevelStateListener {
        void OnLevelStateChange(LevelState oldState, LevelState newState);
    }
}
