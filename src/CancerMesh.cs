/*
 * Builds and recolors a polygon mesh and its material. The mesh is a fan of triangles around a
 * center vertex, with rim points at radius 0.5. upgrade lowers the rim count as the level rises,
 * and updateColor nudges the material color on each call and keeps a short history of colors.
 */
using System;
using UnityEngine;

[Serializable]
public class CancerMesh {
    public Game game;
    public Material material;
    public Mesh mesh = new Mesh() ;
    public int level = 1;

    public CancerMesh(Game game, Color initialColor) {
        
        generateMesh(20);
        this.game = game;
        material = this.game.globals.cancerMaterial;
        material.color = initialColor;
    }

    /// <summary>
    /// The color does a random walk: each channel moves by up to level × 0.01 (for example, ±0.03
    /// on level 3) and is clamped to 0.2 to 1. Only the 10 latest colors stay in the history.
    /// </summary>
    public virtual void updateColor() {
        var color = material.color;
        
        var getToBrighter = (game.getLevel() * 0.01f);
        
        color = ColorHelper.randomAdd(color, getToBrighter, 0.2f, 1);
        
        material.color = color;
        game.lastCancerColors.push(color);
        
        if (game.lastCancerColors.length > 10) {
            game.lastCancerColors.RemoveAt(0);
        }
        
    }

    /// <summary>
    /// Rim counts by level are 20, then 8, 4 and 3; past level 4 only the counter rises.
    /// </summary>
    public virtual void upgrade() {
        level += 1;
        
        if (level == 2) {
            generateMesh(8);
        } else if (level == 3) {
            generateMesh(4);
        } else if (level == 4) {
            generateMesh(3);
        }
        
    }

    public virtual void generateMesh(int nAngles) {
        mesh.Clear();
        
        var vertices = new Vector3[nAngles + 1];
        vertices[0] = new Vector3(0, 0, 0);
        
        for (int i = 0; (i < nAngles); i++) {
            float angle = (float) i / nAngles * 2 * Mathf.PI;
            vertices[i + 1] = new Vector3(0.5f * Mathf.Cos(angle), 0.5f * Mathf.Sin(angle), 0);
        }
        
        mesh.vertices = vertices;
        
        var uv = new Vector2[vertices.Length];
        
        for (int i = 0; (i < uv.Length); i++) {
            // UV takes x and z. Since z is 0, v is 0 for every vertex.
            uv[i] = new Vector2(vertices[i].x, vertices[i].z);
        }
        
        mesh.uv = uv;
        
        int[] triangles = new int[nAngles * 3];
        
        // Triangle i joins the center with rim points i and i+1, wrapping back to the first. For 4
        // angles this gives (0,2,1), (0,3,2), (0,4,3) and (0,1,4).
        for (int i = 0; (i < nAngles); i++) {
            var ind = (i * 3);
            triangles[ind] = 0;
            triangles[ind + 1] = ((i + 1) % nAngles) + 1;
            triangles[ind + 2] = i + 1;
        }
        
        mesh.triangles = triangles;
        
        var normals = new Vector3[nAngles + 1];
        
        for (int i = 0; (i < (nAngles + 1)); i++) {
            normals[i] = new Vector3(0, 0, -1);
        }
        
        mesh.normals = normals;
        
    }

    public virtual Mesh getMesh() {
        return mesh;
    }

}
