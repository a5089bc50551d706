/*
 * Shows a three-star rating: Start finds the Image children "star1", "star2" and "star3" under
 * stars, then lights as many as TrickGame.starData.starCount says, left to right, with glowStar
 * for lit and noStar for unlit slots.
 */
using UnityEngine;
using UnityEngine.UI;


public class TricGameStars : MonoBehaviour {
    public GameObject stars;

    public Sprite glowStar;
    public Sprite noStar;

    private Image star1;
    private Image star2;
    private Image star3;

    void Start()
    {
        star1 = stars.transform.Find("star1").GetComponent<Image>();
        star2 = stars.transform.Find("star2").GetComponent<Image>();
        star3 = stars.transform.Find("star3").GetComponent<Image>();

        SetStarData();
    }

    public void SetStarData()
    {
        // Each branch sets all three sprites, so calling this again after the count changes
        // redraws cleanly; a count outside 0 to 3 matches no branch and leaves the sprites
        // unchanged.
        if (TrickGame.starData.starCount == 0){
            star1.sprite = noStar;
            star2.sprite = noStar;
            star3.sprite = noStar;
        }

        if (TrickGame.starData.starCount == 1){
            star1.sprite = glowStar;
            star2.sprite = noStar;
            star3.sprite = noStar;
        }

        if (TrickGame.starData.starCount == 2){
            star1.sprite = glowStar;
            star2.sprite = glowStar;
            star3.sprite = noStar;
        }

        if (TrickGame.starData.starCount == 3){
            star1.sprite = glowStar;
            star2.sprite = glowStar;
            star3.sprite = glowStar;
        }
    }
}
