using UnityEngine;
using UnityEngine.UI;

public class TrailingBar : MonoBehaviour {
    //script for delaying of the stat bar pop up if the version of animation is enabled
    public Image trailImage, selfImage;

    private float timeAlive;
    private float trailSpeed = 1.0f;

    private float targetRatio = 1;
    private float currentRatio= 1;

    public TrailingBar initiate(float targetRatio)
    {// call number one the start of the hud manager function output object
        if (targetRatio == currentRatio)
        {
            selfImage.fillAmount = targetRatio;
            return null;
        }
        
        this.targetRatio = targetRatio;
        if (targetRatio < currentRatio)
        {
            selfImage.fillAmount = targetRatio;
        }
        else
        {
            trailImage.fillAmount = targetRatio;
        }
        trailImage.enabled = true;
        timeAlive = 0;
        return this;
    }
    public bool update(float deltaTime)
    {// update the bar gradualy
        timeAlive += deltaTime;
        if (timeAlive >= 0.2f)
        {//wait a short delay before trailing
            if (currentRatio > targetRatio)
            {
                currentRatio -= deltaTime * trailSpeed;
                trailImage.fillAmount = currentRatio;
                if (currentRatio <= targetRatio)
                {
                    trailImage.enabled = false;
                    return false;
                }
            }
            else if (currentRatio < targetRatio)
            {
                currentRatio += deltaTime * trailSpeed;
                selfImage.fillAmount = currentRatio;

                if (currentRatio >= targetRatio)
                {
                    selfImage.fillAmount = targetRatio;
                    trailImage.enabled = false;
                    return false;
                }
            }
        }
        return true;
    }
}
