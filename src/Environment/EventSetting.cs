/*
 * Enumerates the five quantities an event setting can target, from HEALTH to DATAPOINTS.
 */
using System;

namespace Assets.Scripts.Environment {
    public enum EventSetting {
        HEALTH,
        SHIELD,
        PROPELANT,
        SHOTS,
        DATAPOINTS
    }
}
