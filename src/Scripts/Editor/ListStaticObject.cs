/*
 * When its own Button is clicked, spawns a copy of the prefab at the origin with z of -1, freezes
 * its physics, and hands it to EditorController for selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListStaticObject : MonoBehaviour {
	public GameObject sObjectPref;

	public void Start(){
		Button b = GetComponent<Button>();
		if(b){
			b.onClick.AddListener(OnClick);
		}
	}

	public void OnClick(){
		GameObject go = (GameObject)GameObject.Instantiate(sObjectPref);
		go.transform.position = new Vector3(0,0,-1);
		HingeJoint2D hj = go.GetComponent<HingeJoint2D>();
		if(hj != null) hj.enabled = false;
		Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
		if(rb != null) rb.isKinematic = true;
		EditorController.instance.SelectObject(go);
	}
}
