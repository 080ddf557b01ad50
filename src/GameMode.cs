/*
 * Holds one mode's settings: a name, an on-screen description, a sound key, a minimum level, the
 * modes it requires and whether it is permanent. Game.launchMode reads the name, description and
 * sound.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GameMode {
	
	public string name;
	public string description;
	public bool permanent;
	public String[] requires;
	public bool spawnMechanic;
	public float weight;
	public int minLevel;
	public bool firstTime = true;
	public string sound;
	
	/// <summary>
	/// Leaves weight at 0 and marks the mode as not a spawn mechanic.
	/// </summary>
	public GameMode(String name, String description, bool permanent, String[] requires, int minLevel, String soundName) {
		this.name = name;
		this.description = description;
		this.permanent = permanent;
		this.requires = requires;
		this.spawnMechanic = false;
		this.minLevel = minLevel;
		this.sound = soundName;
	}

	/// <summary>
	/// The only constructor that sets a weight, and it marks the mode as a spawn mechanic.
	/// </summary>
	public GameMode(String name, String description, bool permanent, String[] requires, int minLevel, String soundName, float weight) {
		this.name = name;
		this.description = description;
		this.requires = requires;
		this.permanent = permanent;
		this.spawnMechanic = true;
		this.weight = weight;
		this.minLevel = minLevel;
		this.sound = soundName;
	}
}
