/*
 * Snapshots every LevelShape-tagged object into StaticShape records holding a prefab path, world
 * position, rotation and local scale.
 */
using UnityEngine;

public class GameLevel : ScriptableObject {

	public StaticShape[] levelShapes;

    StaticShape ToShape( GameObject go ) {
        StaticShape ss = new StaticShape();
        // The clone suffix is stripped, so an instance named Box(Clone) is stored as Box.
        ss.prefabPath = go.name.Replace("(Clone)", "");
        ss.position = go.transform.position;
        ss.rotation = go.transform.rotation;
        ss.scale = go.transform.localScale;

        return ss;
    }

    public void Build() {

        GameObject[] goa = GameObject.FindGameObjectsWithTag("LevelShape");

        levelShapes = new StaticShape[goa.Length];

        for( int i=0; i<goa.Length; i++) {
            levelShapes[i] = this.ToShape(goa[i]);
        }
    }
}
