/*
 * Enumerates the level's states, and their declaration order sets their integer values starting
 * with RUNNING at zero.
 */
using System;

namespace Assets.Scripts.Environment.Map {
    public enum LevelState {
        RUNNING,
        SHOWING_EVENT,
        PAUSED,
        DEAD,
        RUNNING_FORWARD,
        REVIVING,
        STARTING,
        RUNNING_TUTORIAL
    }
}
