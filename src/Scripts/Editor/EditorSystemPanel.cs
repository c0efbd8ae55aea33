/*
 * Slides an editor panel between two horizontal anchor positions with a half-second DOTween move,
 * and on save shows a screen capture on a sprite renderer. The no-argument form flips a remembered
 * open flag. Start must cache the RectTransform before any move. Save runs as a coroutine so the
 * capture can happen before the texture is read.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class EditorSystemPanel : MonoBehaviour {
	public float openPositionPoint;
	public float closePositionPoint;
    public SpriteRenderer sr;
    RectTransform rectTransform;
	bool isOpen;

    void Start(){
        rectTransform = GetComponent<RectTransform>();
    }

    public void ChangePosition(){
		ChangePosition(!isOpen);
	}

	public void ChangePosition(bool toOpen){
		Vector2 pos = rectTransform.anchoredPosition;
		if(toOpen){
			pos.x = openPositionPoint;
			rectTransform.DOAnchorPos(pos,0.5f);
		}else{
			pos.x = closePositionPoint;
			rectTransform.DOAnchorPos (pos, 0.5f);
		}
		isOpen = toOpen;
	}

    IEnumerator coSave(){
        Singleton<Screenshoot>.instance.grab = true;
        // Waits one frame so the grab flag set above can be acted on before the texture is read.
        yield return 0;
        Texture2D tex = Singleton<Screenshoot>.instance.tex;
        for (int i = 0; i < tex.width; i++) {
            tex.SetPixel(i,200,Color.red);
        }
        tex.Apply();
        // The sprite rectangle is the full screen size, so the captured texture must be at least
        // that large.
        sr.sprite = Sprite.Create(tex,new Rect(0,0,Screen.width,Screen.height),new Vector2(0.5f,0.5f));
    }

    public void OnButtonSave(){
        StartCoroutine(coSave());
    }

    public void OnButtonLoad(){

    }

    public void OnButtonReset(){

    }

    public void OnButtonExit(){
        
    }
}
