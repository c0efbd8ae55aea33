/*
 * Turns a level number into a key by world (underwater +1000, space +2000, sQuest +4000, so
 * underwater level 3 reads 1003). It clears earlier HelpLines objects, reads that key's records
 * through LinesContainer and spawns one copy of linePrefab per record. Each copy is tagged
 * HelpLines and gets every point of its record in its LineRenderer.
 */
using UnityEngine;

public class DrawHelpLines : Singleton<DrawHelpLines>
{
    public GameObject linePrefab;

    public void Draw(int level)
    {
        if (GameController.curWorld == LevelsWorlds.underwater) level += 1000;
        if (GameController.curWorld == LevelsWorlds.space) level += 2000;
        if (GameController.curWorld == LevelsWorlds.sQuest) level += 4000;

        // HelpDialog draws on OnEnable and again on its first Start: keep one set of lines
        foreach (GameObject old in GameObject.FindGameObjectsWithTag("HelpLines")) Destroy(old);

        LinesContainer container = new LinesContainer();
        container.Read(level);

        foreach (LineRecord record in container.lines)
        {
            GameObject go = (GameObject)Instantiate(linePrefab);
            go.tag = "HelpLines";
            LineRenderer line = go.GetComponent<LineRenderer>();
            line.SetVertexCount(record.line.Count);
            for (int i = 0; i < record.line.Count; i++)
            {
                line.SetPosition(i, record.line[i]);
            }
        }
    }
}
