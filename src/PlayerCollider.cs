/*
 * Stores the game and player passed to init; its trigger handler does nothing on contact.
 */
using UnityEngine;

[System.Serializable]
public class PlayerCollider : MonoBehaviour {
	private Game game;
	private Player player;

	
	public virtual void init (Game game, Player player) {
		this.game = game;
		this.player = player;
	}

	
	public virtual void OnTriggerEnter (Collider other) {
		
	}


}
