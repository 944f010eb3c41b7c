/*
 * Sets a build icon's sprite, then fills its image and background by the share of the build time
 * that has passed.
 */
using UnityEngine;
using UnityEngine.UI;

//fills in the build icons as the build time passes
public class ImageFill : MonoBehaviour
{
    public Image buildIconImage;
    public Image buildIconBackground;
    public Image lockedIcon;

    private float buildTime = 1f;
    

    public void SetBuildTime(float time) => buildTime = time;
    public void SetImage(Sprite newSprite)
    {
        buildIconImage.sprite = newSprite;
        lockedIcon.sprite = newSprite;
    }

    public void SetCurrentFill(float timeLeft)
    {
        // A build time of 10 with 4 left gives (10 - 4) / 10 = 0.6. buildTime is 1 until
        // SetBuildTime is called.
        float amount = (buildTime - timeLeft) / buildTime;
        buildIconImage.fillAmount = amount;
        buildIconBackground.fillAmount = amount;

    }

}
