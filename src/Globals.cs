/*
 * Holds inspector-assigned prefabs, materials, camera targets, audio clips and shared helper
 * components in one component. Other scripts, such as Credits with its globals field, reach them
 * through a single Globals reference.
 */
using UnityEngine;

[System.Serializable]
public class Globals : MonoBehaviour
{
	public GameObject cancerPrefab;
	public GameObject playerPrefab;
	public GameObject decayPrefab;
	public GameObject particlePrefab;
	public GameObject enemyPrefab;
	public GameObject shieldPrefab;
	public GameObject commandoPrefab;
	/// <summary>
	/// Four boss prefab slots, matching the four slots of bossMaterials.
	/// </summary>
	public GameObject[] bossPrefabs = new GameObject[4];
	public GameObject missilePrefab;
	public GameObject playerTracePrefab;
	public GameObject floorPrefab;
	public GameObject debrisPrefab;
	public GameObject tunnelPrefab;
	public GameObject rollerPrefab;
	public GameObject pillarPrefab;

	public Material cancerMaterial;
	public Material playerTraceMaterial;
	public Material playerParticleMaterial;
	public Material playerJumpParticleMaterial;
	public Material playerLevelParticleMaterial;
	public Material debrisMaterial;
	public Material enemyRabiesMaterial;
	public Material enemyDeadParticleMaterial;
	public Material commandoMaterial;
	public Material tunnelMaterial;
	public Material rollerMaterial;
	public Material pillarMaterial;
	public Material pillarRabiesMaterial;
	public Material[] bossMaterials = new Material[4];
	public Material missileMaterial;
	public Material particleMaterial;

	public Transform cameraTarget;
	public Transform verticalCameraTarget;
	public GameObject mainCamera;
	public GameObject background;
	public GameObject backgroundParticles;

	public AudioClip levelUpSound;
	public AudioClip bodyEvolutionSound;
	/// <summary>
	/// The evolution clips are named after the groups of modes in GameModeGenerator's table, such
	/// as body, cuboid, cancer and boss.
	/// </summary>
	public AudioClip cuboidEvolutionSound;
	public AudioClip cancerEvolutionSound;
	public AudioClip commandoEvolutionSound;
	public AudioClip speedEvolutionSound;
	public AudioClip torussianEvolutionSound;
	public AudioClip rollerEvolutionSound;
	public AudioClip meteorEvolutionSound;
	public AudioClip pylonianEvolutionSound;
	public AudioClip bossEvolutionSound;
	
	/// <summary>
	/// Inspector-assigned source; the soundtrack array holds the clips.
	/// </summary>
	public AudioSource soundtrackSource;
	
	/// <summary>
	/// Sized for one track by default; the inspector can resize it.
	/// </summary>
	public AudioClip[] soundtrack = new AudioClip[1];

	public FlyingText flyingText;
	public AchievementManager social;
	
	public FPSTimer FPS;

}
