/*
 * Holds every Drawable and updates each one every frame. An item is removed once it reports dead
 * or lies more than 2000 from the player in the x-y plane. addDrawable only queues an item; queued
 * items get init and join the list at the start of the next update, so anything added mid-loop
 * waits a frame.
 */
using UnityEngine;

[System.Serializable]
public class World{

	public Game game;
	public UnityScript.Lang.Array newDrawables, drawables;
	
	public int currentFrequency = 0;

	public int i;
	public Drawable drawable;
	public float distance;

    public World (Game game){
        newDrawables = new UnityScript.Lang.Array();
        drawables = new UnityScript.Lang.Array();

        this.game = game;
    }
	
	public void init(Color color){
		GameObject cancerObject = Cancer.createCancer();
		Cancer first = (Cancer) cancerObject.GetComponent(typeof(Cancer));
		first.setup(game, new Vector3(0, 0, 0), 0, true);
		
		game.addCancer(first);
		addDrawable(first);
	}

	public void update(float dt, bool tick){
		for (i = 0; i < newDrawables.length; i++){
			drawable = (Drawable) newDrawables[i];
			drawable.init();
			drawables.push(drawable);
		}
		newDrawables.clear();
		
		for (i = 0; i < drawables.length; i++){
			drawable = (Drawable) drawables[i];
			drawable.update(dt, tick);
			
			// Stops at once on game over, leaving the rest of the items un-updated this frame.
			if (game.isGameOver())
				return;

			distance = Vector.Distance2D(drawable.getLoc(), game.getPlayer().getLoc());
            if (drawable.isDead() || distance > 2000) {
                drawable.destroy();
                drawables.RemoveAt(i);
                // Steps back so the item that shifted into slot i is not skipped.
                i--;
            }
		}
	}

	public void updateToRythm(){
		for (int i = 0; i < drawables.length; i++){
            Drawable drawable = (Drawable) drawables[i];
			drawable.updateToRythm(currentFrequency);
			
			if (game.isGameOver())
				break;
		}
		currentFrequency = (currentFrequency + 1) % 2;
	}

	public void addDrawable(Drawable drawable){
		newDrawables.push(drawable);
	}
}
