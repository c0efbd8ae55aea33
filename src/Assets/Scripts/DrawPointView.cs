/*
 * Shows a sprite marker that follows the pathfinder controller's draw-point events, tinting it
 * with DOTween and popping its scale in and out. Start subscribes OnPoint to the event. OnPoint
 * passes each event's state to StartDraw, SetPosition or StopDraw, and each of these sets
 * viewColor and moves the transform.
 */
using UnityEngine;
using DG.Tweening;

public class DrawPointView : MonoBehaviour {
    public enum DrawPointViewState { unactive, error, valid };

    private Transform myTransform;
    private SpriteRenderer sRenderer;
    public Color errorColor = Color.red;
    public Color validColor = Color.green;
    public Color notVisible = Color.white;
    /// <summary>
    /// Overwritten in Start with the object's local scale at that time, which StartDraw then tweens
    /// back up to.
    /// </summary>
    private Vector3 normalScale = new Vector3(0.4f, 0.4f, 1);
    private Vector3 unactiveScale = new Vector3(0.01f, 0.01f, 1);

    /// <summary>
    /// Starts as error rather than unactive, so the assignment in Awake is a real change and the
    /// setter runs its tween to notVisible.
    /// </summary>
    private DrawPointViewState _viewColor = DrawPointViewState.error;
    public DrawPointViewState viewColor {
        set {
            // Only a change of state starts a 0.3 s colour tween, so repeated next events with the
            // same walkability do not restart it.
            if(_viewColor != value) {
                _viewColor = value;
                switch(value) {
                    case DrawPointViewState.unactive:
                        sRenderer.DOColor(notVisible, 0.3f);
                    break;
                    case DrawPointViewState.valid:
                        sRenderer.DOColor(validColor, 0.3f);
                    break;
                    case DrawPointViewState.error:
                        sRenderer.DOColor(errorColor, 0.3f);
                    break;
                }
            }
        }
    }
    void Awake() {
        sRenderer = GetComponent<SpriteRenderer>();
        viewColor = DrawPointViewState.unactive;
    }

    void OnPoint(object arg) {
        // The cast throws if anything other than a DrawPointEvent is published on this event.
        DrawPointEvent e = (DrawPointEvent)arg;
        switch(e.state) {
            case DrawPointEvent.DrawPointEventState.start:
                StartDraw(e.position, e.isWalkable);
            break;
            case DrawPointEvent.DrawPointEventState.stop:
                StopDraw(e.position);
            break;
            case DrawPointEvent.DrawPointEventState.next:
                SetPosition(e.position, e.isWalkable);
            break;
        }
    }
    void Start() {
        // Cached here, so StartDraw, StopDraw and SetPosition need Start to have run first.
        myTransform = transform;
        normalScale = myTransform.localScale;
        EventManager.Subscribe(PathfinderController.eOnDrawPoint, new EventManager.dfnObj(OnPoint));
    }
    void OnDisable() {
    }
    public void StartDraw(Vector3 position, bool valid) {
        if(valid) {
            viewColor = DrawPointViewState.valid;
        }
        else {
            viewColor = DrawPointViewState.error;
        }
        // Snaps to the tiny scale first so the elastic tween grows from near zero.
        myTransform.localScale = unactiveScale;
        myTransform.DOScale(normalScale, 0.3f).SetEase(Ease.OutElastic);
        myTransform.position = position;
    }
    public void StopDraw(Vector3 position) {
        // Shrinks over 0.3 s with an ease-in elastic while fading to notVisible, but the position
        // jumps to the stop point at once.
        myTransform.DOScale(unactiveScale, 0.3f).SetEase(Ease.InElastic);
        viewColor = DrawPointViewState.unactive;
        myTransform.position = position;
    }
    public void SetPosition(Vector3 position, bool valid) {
        if(valid) {
            viewColor = DrawPointViewState.valid;
        } else {
            viewColor = DrawPointViewState.error;
        }
        myTransform.position = position;
    }
}
