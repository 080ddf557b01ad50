/*
 * Serializable enum of three motion states that an entity can be in.
 */
using System;

[System.Serializable]
public enum Movement {
    moving,
    jumping,
    falling,
}
