/*
 * Draws the player's health as rows of hearts. Start clones Constants.maxHearts
 * container-and-heart pairs from the template sprites and anchors them in a grid. It enables as
 * many as the player's max health allows. Update polls Player each frame. When the evil flag
 * changes it swaps every heart's sprite. When health or max health differs from the cached values
 * it calls UpdateHearts or UpdateMaxHearts. Those methods refresh the cache and play scale tweens
 * only on hearts that actually change.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIHeartBar : MonoBehaviour
{
    public UISprite heart;
    public UISprite heartContainer;
    public int offsetX = 12;
    public int offsetY = -12;

    private string heartSpriteName = "heart";
    private string heartEvilSpriteName = "heart_evil";

    private bool _evilHearts;
    private List<UISprite> _hearts;
    private List<UISprite> _heartContainers;
    /// <summary>
    /// These cached values are what Update compares against to spot changes. They are updated only
    /// inside UpdateHearts and UpdateMaxHearts.
    /// </summary>
    private float _lastHealth;
    private float _lastMaxHealth;

    public void Start()
    {
        _lastHealth = Player.instance.health;
        _lastMaxHealth = Player.instance.maxHealth;

        //set up hearts
        _hearts = new List<UISprite>();
        _heartContainers = new List<UISprite>();
        int heartWidth = heart.width;
        int heartHeight = heart.height;
        // Row length is half the maximum, and y uses integer division, so Ceil does not change it.
        // Example: maxHearts 10 gives 5 per row. With offsetX 12, offsetY -12 and 20px hearts,
        // index 7 gets x = 2 and y = 1. Its anchors are left 52, right 72, top -32 and bottom -52.
        int maxPerRow = Constants.maxHearts / 2;
        for (int i = 0; i < Constants.maxHearts; i++)
        {
            int x = i % maxPerRow;
            int y = (int)Mathf.Ceil(i / maxPerRow);
            UISprite newContainer = Instantiate(heartContainer, Vector3.zero, Quaternion.identity) as UISprite;
            newContainer.transform.parent = gameObject.transform;
            newContainer.transform.localPosition = heartContainer.transform.localPosition;
            newContainer.transform.localScale = heartContainer.transform.localScale;
            newContainer.SetAnchor(gameObject);
            newContainer.leftAnchor.absolute = offsetX + (x * heartWidth);
            newContainer.rightAnchor.absolute = offsetX + ((x + 1) * heartWidth);
            newContainer.topAnchor.absolute = offsetY + y * -heartHeight;
            newContainer.bottomAnchor.absolute = offsetY + (y + 1) * -heartHeight;
            _heartContainers.Add(newContainer);
            UISprite newHeart = Instantiate(heart, Vector3.zero, Quaternion.identity) as UISprite;
            newHeart.transform.parent = gameObject.transform;
            newHeart.transform.localPosition = heart.transform.localPosition;
            newHeart.transform.localScale = heart.transform.localScale;
            newHeart.SetAnchor(gameObject);
            newHeart.leftAnchor.absolute = offsetX + (x * heartWidth);
            newHeart.rightAnchor.absolute = offsetX + heartWidth + (x * heartWidth);
            newHeart.topAnchor.absolute = offsetY + y * -heartHeight;
            newHeart.bottomAnchor.absolute = offsetY + (y + 1) * -heartHeight;
            _hearts.Add(newHeart);
            var tempH = newHeart;
            // This uses the same rule as UpdateMaxHearts, so the call at the end of Start finds
            // nothing to change and plays no tweens.
            bool enable = i + 1 <= Player.instance.maxHealth;
            newContainer.enabled = enable;
            tempH.enabled = enable;
        }
        UpdateHearts();
        UpdateMaxHearts();
    }
    public void Update()
    {
        // _evilHearts starts false, so if the player is already evil, the first Update switches
        // every sprite.
        if (Player.evil != _evilHearts)
        {
            _evilHearts = Player.evil;
            for (int i = 0; i < _hearts.Count; i++)
            {
                if (_evilHearts)
                {
                    _hearts[i].spriteName = heartEvilSpriteName;
                }
                else
                {
                    _hearts[i].spriteName = heartSpriteName;
                }
            }
        }

        if (Player.instance.maxHealth != _lastMaxHealth)
        {
            UpdateMaxHearts();
        }
        if (Player.instance.health != _lastHealth)
        {
            UpdateHearts();
        }
    }
    public void UpdateMaxHearts()
    {
        _lastMaxHealth = Player.instance.maxHealth;
        for (int i = 0; i < _hearts.Count; i++)
        {
            var tempH = _hearts[i];
            // Only whole hearts within max health are shown. For example, max 3.5 enables indices
            // 0–2, because index 3 gives 4 > 3.5.
            bool enable = i + 1  <= _lastMaxHealth;
            if (tempH.enabled != enable)
            {
                var tempC = _heartContainers[i];
                tempH.enabled = enable;
                tempC.enabled = enable;
                TweenScale tempScale = tempH.GetComponent<TweenScale>();
                if (tempScale)
                {
                    tempScale.enabled = true;
                    tempScale.ResetToBeginning();
                    tempScale.PlayForward();
                }
                tempScale = tempC.GetComponent<TweenScale>();
                if (tempScale)
                {
                    tempScale.enabled = true;
                    tempScale.ResetToBeginning();
                    tempScale.PlayForward();
                }
            }
        }
    }
    public void UpdateHearts()
    {
        _lastHealth = Player.instance.health;
        for (int i = 0; i < _hearts.Count; i++)
        {
            var heartFront = _hearts[i];
            float fillAmount;
            // Example with health 2.5: indices 0 and 1 fill 1. Index 2 fills 0.5 (3 > 2.5, 3 − 2.5
            // is not more than 1). Index 3 fills 0 (4 − 2.5 = 1.5). With health exactly 2, index 2
            // gets 2 % 1 = 0.
            if (i + 1 - _lastHealth > 1)
            {
                fillAmount = 0f;
            }
            else if (i + 1 > _lastHealth)
            {
                fillAmount = _lastHealth % 1f;
            }
            else
            {
                fillAmount = 1f;
            }
            // Only hearts whose fill changed get the pop tween, on both heart and container.
            if (heartFront.fillAmount != fillAmount)
            {
                heartFront.fillAmount = fillAmount;
                TweenScale tempScale = heartFront.GetComponent<TweenScale>();
                if (tempScale)
                {
                    tempScale.enabled = true;
                    tempScale.ResetToBeginning();
                    tempScale.PlayForward();
                }
                tempScale = _heartContainers[i].GetComponent<TweenScale>();
                if (tempScale)
                {
                    tempScale.enabled = true;
                    tempScale.ResetToBeginning();
                    tempScale.PlayForward();
                }
            }
        }
    }
}
