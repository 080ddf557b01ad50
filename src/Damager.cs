using UnityEngine;

[System.Serializable]
public class Damager : MonoBehaviour {
	private Player player;
	private string reason;
	private DamageTaker drawable;


	public virtual void init (DamageTaker drawable, Player player, string reason) {
		this.drawable = drawable;
		this.player = player;
		this.reason = reason;
	}

	
	/// <summary>
	/// Nothing happens until init has set a damage taker; damage applies only while it reports that
	/// it is damaging.
	/// </summary>
	public virtual void OnTriggerEnter () {
		//If the damage taker is dead this is unactive even if
		//the trigger is not?
		if (this.drawable == null)
			return;
		
		if (this.drawable.isDamaging()) {
			this.player.damage(0.5f, this.reason);
			this.drawable.hit();
		}
	}
}
