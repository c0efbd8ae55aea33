/*
 * Lets the user pick, drag, scale, rotate and delete level sprites in an editor scene. Each frame
 * Update reads the InputSystem touch state. On a press it raycasts for a tagged object and selects
 * it, tinting it and enabling or disabling the editor buttons. While the touch is held, it moves
 * the selection by the touch delta. Holding an edit button starts a coroutine that applies one
 * scale or rotation step every 0.1 seconds until the button is released. The selection is static,
 * so every instance shares it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class EditorController : Singleton<EditorController> {
    public static GameObject selectedObject;
    /// <summary>
    /// Saved tint of the current selection, restored on deselect; only one is kept because only one
    /// object can be selected at a time.
    /// </summary>
    Color objectNormalColor;
    public Color objectSelectColor;

    InputSystem input;
	
	bool inTouch;
    /// <summary>
    /// Set by FindTouchObject before SelectObject reads it; it starts true, so buttons stay
    /// disabled until a LevelShape is touched.
    /// </summary>
    bool notChangeable = true;

	bool isEdit;
    public Toggle toggleHigh;
    public Toggle toggleWidth;

    /// <summary>
    /// A missing toggle counts as on, so without toggles both axes scale.
    /// </summary>
    bool isHighScale{
        get{
            if(toggleHigh == null) return true;
            return toggleHigh.isOn;
        }
    }

    bool isWidthScale{
        get{
            if(toggleWidth == null) return true;
            return toggleWidth.isOn;
        }
    }

    public float angleStep = 1;
    public float scaleStep = 0.1f;

    void Awake(){
		input = GetComponent<InputSystem>(); 
	}

    /// <summary>
    /// Example with scaleStep 0.1 and both toggles on: increasing turns scale (1,1,1) into
    /// (1.1,1.1,1); z is never touched.
    /// </summary>
    void ChangeScaleStep(bool isInc){
        Vector3 s = selectedObject.transform.localScale;
        if(isHighScale){
            s.y += isInc?scaleStep:-scaleStep;
        }
        if(isWidthScale){
            s.x += isInc?scaleStep:-scaleStep;
        }
        selectedObject.transform.localScale = s;
    }

    void ChangeAngleStep(){
        // Each step turns the object about the z axis by angleStep degrees, always in the same
        // direction.
        selectedObject.transform.Rotate(new Vector3(0,0,angleStep));
    }

    enum EditParametersType{
        incScale,decScale,rotate
    }

    void StepParameter(EditParametersType type){
        if(selectedObject != null){
            switch(type){
                case EditParametersType.incScale:
                    ChangeScaleStep(true);
                break;
                case EditParametersType.decScale:
                    ChangeScaleStep(false);
                break;
                case EditParametersType.rotate:
                    ChangeAngleStep();
                break;
            }
        }
    }

    /// <summary>
    /// The int is cast to EditParametersType by enum order: 0 grows, 1 shrinks, 2 rotates. The step
    /// runs after the wait and before isEdit is checked again, so even a tap shorter than 0.1 s
    /// applies exactly one step.
    /// </summary>
    IEnumerator coChangeEditValue(int type){
        isEdit = true;
        while(isEdit){
            yield return new WaitForSeconds(0.1f);
            StepParameter((EditParametersType)type);
        }
    }

    public void OnEditButtonDown(int type){
        // Stopping first keeps only one stepping loop alive, so pressing another button replaces
        // the running edit.
        StopAllCoroutines();
        StartCoroutine(coChangeEditValue(type));
    }

    public void OnEditButtonUp(){
        isEdit = false;
    }

    public void OnDeleteObject(){
        if(selectedObject != null){
            GameObject.Destroy(selectedObject);
        }
    }

    /// <summary>
    /// Only objects with a SpriteRenderer can be selected. The old selection is restored before
    /// this object's color is saved; otherwise the old object would get this one's color back.
    /// </summary>
    public void SelectObject(GameObject go){
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();	
		if(sr != null){
            DeselectObject();
            objectNormalColor = sr.color;
			sr.color = objectSelectColor;
			selectedObject = go;
            // Editing buttons are enabled only for objects tagged LevelShape, as recorded by
            // FindTouchObject.
            if(notChangeable){
                Singleton<EditorButtons>.instance.EnableButtons(false);
            }
            else{
                Singleton<EditorButtons>.instance.EnableButtons(true);
            }
            
		}
    }

    public void DeselectObject(){
        if(selectedObject != null){
            selectedObject.GetComponent<SpriteRenderer>().color = objectNormalColor;
            selectedObject = null;
            Singleton<EditorButtons>.instance.EnableButtons(false);			
        }
    }

    /// <summary>
    /// Takes the first hit in RaycastAll order that has either tag, and sets notChangeable as a
    /// side effect. It returns null, leaving the flag unchanged, when no hit is tagged.
    /// </summary>
    GameObject FindTouchObject(){
        RaycastHit2D [] hits = Physics2D.RaycastAll(GetTouchPosition(),Vector3.down,10);
        foreach(RaycastHit2D hit in hits){
            GameObject go = hit.collider.gameObject;
            if(go != null && go.CompareTag("LevelShape")) {
                notChangeable = false;
                return go;	
            }
            else
            if(go != null && go.CompareTag("NotChangeable")) {
                notChangeable = true;
                return go;	
            }
        }
        return null;
    }


    Vector2 GetTouchPosition(){
        // The result is the world point minus the camera position; the cast to Vector2 drops z.
        return (Vector2)(Camera.main.ScreenToWorldPoint(input.touchPosition) - Camera.main.transform.position);
    }

	/// <summary>
	/// Moves by the delta since the previous frame and keeps the object's own z. Example: last
	/// (1,1), now (1.5,0.8) moves it by (0.5,-0.2), and the new point becomes the base for the next
	/// delta.
	/// </summary>
	void MoveSelectedObject(Vector3 pos){
		if(selectedObject != null){
			Vector3 d = pos - lastTouchPosition;
			Vector3 newPos = selectedObject.transform.position + d;
			newPos.z = selectedObject.transform.position.z;
			selectedObject.transform.position = newPos;
			lastTouchPosition = pos;
		}
	}

	Vector3 lastTouchPosition;

	/// <summary>
	/// A press on nothing tagged keeps the current selection. On the release frame the object still
	/// moves once before dragging ends.
	/// </summary>
	void Update(){
		Vector3 touchPos = (Vector3)GetTouchPosition();
		if (input.isDown){
			GameObject go = FindTouchObject();
			if(go != null){
				inTouch = true;
				lastTouchPosition = touchPos;
				SelectObject(go);
			}
		}
		else if(inTouch){
			if(input.isUp){
				inTouch = false;
			}
			MoveSelectedObject(touchPos);
		}
	}
}
