/*
 * Fires a boss volley as a coroutine. The missiles fan evenly around the boss's look direction,
 * with a total spread in radians that grows with the count, and each one spawns at the front edge
 * of the boss. Between shots it waits missileDelay update units, converted to seconds through
 * Data.FPS.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BossMissileLauncher : MonoBehaviour
{
	public virtual void launchMissiles(Boss boss)
	{
		StartCoroutine(launchDelayed(boss));
	}

	public virtual IEnumerator launchDelayed(Boss boss)
	{
		float totalAngle = 1f;
		if (boss.nProjectiles == 2) totalAngle = 1.5f;
		else if (boss.nProjectiles == 3 || boss.nProjectiles == 4) totalAngle = 2f;
		else if (boss.nProjectiles == 5) totalAngle = 2.5f;
		else if (boss.nProjectiles >= 6) totalAngle = 3f;

		// Example: 3 missiles spread over 2 radians give a step of 2/3 and offsets of -2/3, 0 and
		// +2/3 from lookDirection.
		float angleDiff = totalAngle / boss.nProjectiles;
		for (int i = 0; i < boss.nProjectiles; i++)
		{
			// The fan fires from its first side, or from its last when missileDelayDirection is
			// false; timing comes only from the wait below.
			int order = !boss.missileDelayDirection ? boss.nProjectiles - 1 - i : i;
			float delay = order * boss.missileDelay;
			float dir = boss.lookDirection - angleDiff * (boss.nProjectiles - 1) / 2 + angleDiff * order;
			// Boss position and look direction are read as each shot spawns, so a delayed burst
			// follows the boss as it moves.
			Missile missile = new Missile(boss.game, new Vector3(boss.loc.x + boss.size * Mathf.Cos(boss.lookDirection), boss.loc.y + boss.size * Mathf.Sin(boss.lookDirection), boss.loc.z + boss.size - boss.game.getPlayer().size), dir, boss);
			boss.game.world.addDrawable(missile);
			yield return new WaitForSeconds(boss.missileDelay / Data.FPS);
		}
	}
}
