using UnityEngine;

public class GameLevel : ScriptableObject {

	public StaticShape[] levelShapes;

    StaticShape ToShape( GameObject go ) {
        StaticShape ss = new StaticShape();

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
