/*
 * Singleton panel that slides between two horizontal anchor positions over half a second. The
 * no-argument form toggles a remembered open flag, and Start must cache the RectTransform first.
 */
using UnityEngine;
using DG.Tweening;

public class ObjectPanel : Singleton<ObjectPanel> {
	public float openPositionPoint;
	public float closePositionPoint;
	
	RectTransform rectTransform;
	bool isOpen;

	void Start(){
		rectTransform = GetComponent<RectTransform>();
	}

	public void	ChangePosition(){
		ChangePosition(!isOpen);
	}

	public void ChangePosition(bool toOpen){
		// Only x is replaced, so the panel keeps its current vertical position.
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
}
