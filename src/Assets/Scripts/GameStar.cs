/*
 * Fades the star image to full opacity in 0.2 s and scales it to 1 in 0.5 s with an overshooting
 * OutBack ease.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GameStar : MonoBehaviour
{
    public Image image;

    public void EnableStar()
    {
        image.DOFade(1f, 0.2f);

        RectTransform iconTransf = image.GetComponent<RectTransform>();

        iconTransf.DOScale(1f, 0.5f).SetEase(Ease.OutBack);

    }
}
