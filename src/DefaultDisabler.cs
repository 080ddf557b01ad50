/*
 * Keeps an object inactive unless it is switched on through enable: OnEnable turns the object
 * straight back off unless the one-shot flag is set, and if it is set, clears it.
 */
using UnityEngine;

[System.Serializable]
public class DefaultDisabler : MonoBehaviour {
	private bool enableForRealSwitch;


	public virtual void OnEnable () {
		if (!this.enableForRealSwitch)
			this.gameObject.active = false;
		else
			this.enableForRealSwitch = false;
	}
	
	
	public virtual void enable () {
		this.enableForRealSwitch = true;
		this.gameObject.active = true;	
	}

	
	public virtual void enable (bool enabled) {
		if (enabled)
			this.enable();
		else
			this.disable();
	}
	
	
	public virtual void disable () {
		this.gameObject.active = false;
	}

}
