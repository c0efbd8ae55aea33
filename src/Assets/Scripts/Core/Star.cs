/*
 * A collectible star. It waits until the truck's collider exists, then checks each frame whether
 * its polygon collider touches it. On contact it stops, fades and grows over half a second. Only
 * when the scale tween completes does it play the sound, add one to GameController.countStars,
 * raise eAddStar with 1 and destroy itself.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(PolygonCollider2D))]
public class Star : MonoBehaviour {

	PolygonCollider2D pc;
	Collider2D truck;
	Rigidbody2D rb;

	SpriteRenderer sr;

	public static string eAddStar = "eAddStar";

	void Start()
	{
		pc = GetComponent<PolygonCollider2D>();
		sr = GetComponent <SpriteRenderer>();
		rb	= GetComponent<Rigidbody2D>();
	}

	void AddStar()
	{
		GetComponent<PolygonCollider2D>().enabled = false;
		rb.velocity = new Vector2(0,0);
		sr.DOFade(0, 0.5f);
		transform.DOScale(new Vector3(1.2f,1.2f,1),0.5f)
			.OnComplete(()=>{
			if(SoundManager.instance != null)
			{
				SoundManager.PlaySound(SoundManager.newStar);
			}
			GameController.countStars ++;
			EventManager.SetEvent(eAddStar, 1);
			DestroyImmediate(gameObject);
		});
	}

	void Update()
	{
		if(truck == null && Truck.instance != null)
		{
			truck = Truck.instance.gameObject.GetComponent<Collider2D>();
		}
		if(truck != null)
		{
			if(pc.IsTouching(truck))
			{
				AddStar();
			}
		}
	}

}
