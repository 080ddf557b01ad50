/*
 * Holds global static settings and run results that are read across the game, such as the 60 FPS
 * that growChild uses to turn speeds into distances, and the 146 BPM value.
 */
using System;
using UnityEngine;

[Serializable]
public class Data {
    public static int screenWidth = 320;
    public static int screenHeight = 480;
    public static int FPS = 60;
    public static bool demo;
    public static bool press;
    public static bool tradeFair;
    public static bool controller;
    public static float BPM = 146F;
    public static Difficulty difficulty = default(Difficulty);
    public static float spawnManagerMultiplier = 1F;
    public static float speedMultiplier = 1F;
    public static float evolutionSpeedMultiplier = 1F;
    public static float surviveTime;
    public static String deathReason;
    public static bool startGameAfterwards;
}
