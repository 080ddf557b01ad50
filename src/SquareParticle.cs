/*
 * Short-lived square particles drawn directly with Graphics.DrawMesh instead of as GameObjects.
 * spawn builds one shared double-sided quad per material, keyed by instance ID, then creates the
 * particles and registers them through addDrawable. init takes that mesh, so spawn must have built
 * it first. Each update drifts the particle along a slowly turning heading and tumbles it until
 * its age reaches maxAge.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SquareParticle : Drawable{

	public Vector3 loc;
	
	public Material material;
	public Vector3 orientation;
	public Vector3 orientationChange;
	public float direction, directionChange, moveSpeed;
	public float size;
	public float age, maxAge;

	public Mesh mesh;
	
	/// <summary>
	/// The location is copied into a new Vector3. Orientation, spin, heading, turn rate, speed,
	/// size and a lifetime of 100 to 130 come from Rand.
	/// </summary>
	public SquareParticle(Vector3 loc, Material material)
	{
		this.material = material;

		this.loc = new Vector3(loc.x, loc.y, loc.z);

		orientation = new Vector3(Rand.getDouble(0,  2 * Mathf.PI),  Rand.getDouble(0,  2 * Mathf.PI),  Rand.getDouble(0,  2 * Mathf.PI));
		orientationChange = new Vector3(Rand.getDouble(0,  0.1f),  Rand.getDouble(0,  0.1f),  Rand.getDouble(0,  0.1f));
        direction = Rand.getDouble(0f, 2 * Mathf.PI);
        directionChange = Rand.getDouble(-0.02f, 0.02f);
		moveSpeed = Rand.getDouble(0.5f, 0.8f);

		size = Rand.getDouble(8, 15);
		
		age = 0;
		maxAge = Rand.getDouble(100, 130);
	}

    public static Dictionary<int, Mesh> meshes = new Dictionary<int, Mesh>{};

	public static void draw(int tick){
	}
	static public Material particleMaterial;

	public static void setMaterial(Material material){
		particleMaterial = material;
	}

	public static void generateParticles(GameObject prefab){	
	}

	/// <summary>
	/// Vertices 4 to 7 repeat 0 to 3 with opposite normals and reversed winding, so the 12-unit
	/// square shows from both sides; every vertex takes the material's colour.
	/// </summary>
	public static void generateMesh(Material material){
		Mesh mesh = new Mesh();
		
		Vector3[] vertices = new Vector3[8];
		int width = 12;
		vertices[0] = new Vector3(-width/2, -width/2, 0);
		vertices[1] = new Vector3(width/2, -width/2, 0);
		vertices[2] = new Vector3(width/2, width/2, 0);
		vertices[3] = new Vector3(-width/2, width/2, 0);
		
		vertices[4] = new Vector3(-width/2, -width/2, 0);
		vertices[5] = new Vector3(width/2, -width/2, 0);
		vertices[6] = new Vector3(width/2, width/2, 0);
		vertices[7] = new Vector3(-width/2, width/2, 0);
		mesh.vertices = vertices;
		
		int[] triangles = new int[12];
		triangles[0] = 0;
		triangles[1] = 1;
		triangles[2] = 2;
		
		triangles[3] = 2;
		triangles[4] = 3;
		triangles[5] = 0;
		
		
		triangles[6] = 4;
		triangles[7] = 6;
		triangles[8] = 5;
		
		triangles[9] = 4;
		triangles[10] = 7;
		triangles[11] = 6;
		
		mesh.triangles = triangles;
		
		Vector3[] normals = new Vector3[8];
		normals[0] = new Vector3(0, 0, 1);
		normals[1] = new Vector3(0, 0, 1);
		normals[2] = new Vector3(0, 0, 1);
		normals[3] = new Vector3(0, 0, 1);
		
		normals[4] = new Vector3(0, 0, -1);
		normals[5] = new Vector3(0, 0, -1);
		normals[6] = new Vector3(0, 0, -1);
		normals[7] = new Vector3(0, 0, -1);
		
		mesh.normals = normals;
		
		Color[] colors = new Color[8];
        for (int i = 0; i < 8; i++)
        {
            colors[i] = material.color;
        }
		
		mesh.colors = colors;
		
		meshes[material.GetInstanceID()] = mesh;
	}

	public static SquareParticle[] spawn(DrawableInterface game, Vector3 loc, Material material, int n)
	{
		// With particles switched off, an empty array comes back and nothing is registered, so the
		// callers' foreach loops do nothing.
		if (!Options.hasParticles())
			n = 0;
		SquareParticle[] particles = new SquareParticle[n];

		if (!meshes.ContainsKey(material.GetInstanceID()))
			generateMesh(material);

		// Counts down, filling the array from its last slot to index 0.
		while (n-- > 0){
			SquareParticle particle = new SquareParticle(loc, material);
					
			game.addDrawable(particle);
			particles[n] = particle;
		}
		
		return particles;
	}

	public void init()
	{
		mesh = meshes[material.GetInstanceID()];
	}

	public void update(float dt, bool tick){
		age += dt;
		direction = (direction + directionChange * dt);

		loc = (loc + new Vector3(moveSpeed * Mathf.Cos(direction) * dt, moveSpeed * Mathf.Sin(direction)*dt, 0));


        // Age gains dt here as well while below maxAge, so it grows about twice per update. With
        // dt 1 and maxAge 100, the particle dies after about 50 updates.
        if (age<maxAge)
            age += dt;
        orientation = (orientation + orientationChange * dt);
        
        // Orientation is kept in radians and converted to degrees for Quaternion.Euler.
        Graphics.DrawMesh(mesh, loc, Quaternion.Euler(orientation.x * 180 / (float) Math.PI, orientation.y * 180/(float) Math.PI, orientation.z * 180 / (float) Math.PI), material, 0);
    }

	public void updateToRythm(int frequency){
	}

	public Vector3 getLoc()   {
		return loc;
	}

	public bool isDead(){
		return age >= maxAge;
	}

	public void destroy(){ 
	}
}
