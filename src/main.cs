/*
 * Creates and drives one Game session each time this component is enabled. On enable it builds the
 * shared cancer and particle pools if they are still empty, then attaches a fresh Game with a
 * random tint and shares it with Logger and Background. Each frame it advances the game; at the
 * demo limit or at game over it destroys the game and shows another container instead.
 */
using System;
using UnityEngine;

[System.Serializable]
public class main : MonoBehaviour {
    public Background background;
    public GameObject creditsContainer;
    public GameObject gameContainer;
    public GameObject demoContainer;
    public GameObject logger;
    public Game game;
    public GUIStyle levelLabel;
    public GUIStyle modeLabel;
    public float highScore;
    public virtual void Start() {
        if (Options.isLowRes()) UnityEngine.Object.Destroy(logger);
    }
    public virtual void OnEnable() {
        Globals globals = (Globals)GetComponent(typeof(Globals));
        // Pools are static, so they are generated only on the first enable; later enables reuse
        // them.
        if (Cancer.allCancers.length == 0) {
            Cancer.generateCancers(globals.cancerPrefab,globals.cancerMaterial);
            SquareParticle.generateParticles(globals.particlePrefab);
            SquareParticle.setMaterial(globals.particleMaterial);
        }
        Color color = new Color(Rand.getDouble(0.2f,0.6f),Rand.getDouble(0.2f,0.6f),Rand.getDouble(0.2f,0.6f));
        gameObject.AddComponent("Game");
        game = (Game)GetComponent(typeof(Game));
        game.init(globals,color);
        Logger.setGame(game);
        background.setGame(game);
    }
    public virtual void Update() {
        if (game==null) return;
        if (game.isDemoOver()) {
            game.setGameOver("end of free version");
            UnityEngine.Object.Destroy(game);
            game = null;
            gameContainer.SetActiveRecursively(false);
            demoContainer.SetActiveRecursively(true);
        } else if (game.isGameOver()) {
            UnityEngine.Object.Destroy(game);
            game = null;
            gameContainer.SetActiveRecursively(false);
            if (Data.demo) demoContainer.SetActiveRecursively(true); else creditsContainer.SetActiveRecursively(true);
        }
        // Checked again because either branch above may have cleared game during this frame.
        if (game!=null) {
            game.update(Time.deltaTime);
        }
    }
}
