/*
 * Starts at a random point (x within ±40, y within ±80, z -100), moves 0.1 along +z each frame,
 * and sets up a Damager with no owner or player.
 */
using UnityEngine;

[System.Serializable]
public class Test : MonoBehaviour{

  public Vector3 loc;

  public virtual void Start(){
    loc = new Vector3(Rand.getDouble(-40, 40), Rand.getDouble(-80, 80), -100);
    transform.position = loc;

    GetComponent<Damager>().init(null, null, "a meteor hit you!");
  }

  public virtual void Update(){
    loc.z = loc.z + 0.1f;
    transform.position = loc;
  }
}
