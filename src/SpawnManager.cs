/*
 * Decides when each registered game mode should spawn, using a heat value that holds back spawning
 * after recent spawns. update rolls a chance for each mode; on success, spawnMode adds one to that
 * mode's pending count and raises heat by 1 / weight. isSpawn is the consuming side and takes one
 * pending spawn by mode name.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityScript.Lang;

[System.Serializable]
public class SpawnManager{

    public float heat;
    public float spawnTimer;
    public List<GameMode> modes;
    public int totalWeight;
    public Boo.Lang.Hash pendingSpawns;
    public float totalTime;

    public SpawnManager(){
        modes = new List<GameMode>();
        pendingSpawns = new Boo.Lang.Hash();
        totalTime = 5;
    }

    public virtual void addMode(GameMode mode){
        // Each accepted mode starts with one pending spawn, or none in extreme mode, so the first
        // isSpawn query for it succeeds at once.
        if (!mode.spawnMechanic)
            return;
        totalWeight = (int) (totalWeight + 1f / mode.weight);
        pendingSpawns[mode.name] = 1;
        if (Options.isExtreme())
            pendingSpawns[mode.name] = 0;
        modes.Add(mode);
        mode.firstTime = false;
    }

    public virtual void update(float dt, int level){
        totalTime -= dt;

        if (modes.Count == 0)
            return;

        // Example with a multiplier of 1: level 3 on normal gives 0.04 × 1.25² = 0.0625. With heat
        // 0 and weight 1 that is the chance per update; after one spawn, heat 1 cools to 0.9375
        // and the chance drops to about 0.051.
        float baseRatio = 0.04f * Mathf.Pow(1.25f, level-1);
        if (Options.getDifficulty() == Difficulty.HARD || Options.getDifficulty() == Difficulty.INSANE)
            baseRatio *= 2.5f;
        if (level == 4 && Options.getDifficulty() == Difficulty.INSANE)
            baseRatio*= 5;

        if (Options.isExtreme())
           baseRatio*=2.5f;

        baseRatio *= Data.spawnManagerMultiplier;

        heat -= baseRatio;
        if (heat < 0)
            heat = 0;

        float ratio = baseRatio * Mathf.Pow(0.8f, heat);
        for (int i = 0; i < modes.Count; i++){
            GameMode mode = modes[i];
            float timeRatio = ratio * mode.weight;
            if (Rand.getDouble() < timeRatio){
                spawnMode(mode);
            }
        }
    }

    public virtual void spawnMode(GameMode mode){
        int left = (int) pendingSpawns[mode.name];
        left ++;
        pendingSpawns[mode.name] = left;

        heat += 1 / mode.weight;
    }

    public virtual bool isSpawn(string name){
        if (!pendingSpawns.Contains(name))
            return false;

        int pending = (int) pendingSpawns[name];
        if (pending == 0)
            return false;

        pending --;
        pendingSpawns[name] = pending;

        return true;
    }
}
