/*
 * Draws the current level's help lines through DrawHelpLines whenever the dialog starts or is
 * enabled, and destroys every HelpLines-tagged object when it is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpDialog : MonoBehaviour
{

    public GameObject youtubeHit;

    // Use this for initialization
    void Start()
    {
        SetHelpSprite();
    }

    void OnEnable()
    {
        SetHelpSprite();

    }

    void SetHelpSprite()
    {
        Singleton<DrawHelpLines>.instance.Draw(GameController.curLevel);
    }

    void OnDisable()
    {
        GameObject[] gos = GameObject.FindGameObjectsWithTag("HelpLines");

        foreach (GameObject go in gos)
        {
            DestroyImmediate(go);
        }
    }
}
