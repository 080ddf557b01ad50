/*
 * Serializable enum of three movement modes, so fields of this type can be saved by Unity.
 */
using System;

[System.Serializable]
public enum MoveType {
    circle,
    straight,
    straightLookAhead,
}
