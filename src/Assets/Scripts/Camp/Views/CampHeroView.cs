/*
 * Copies the equipped weapon, shield, hat and eye color from HeroUpgradeManager onto the camp
 * hero's sprites; CampShop calls UpdateView at start and after each purchase.
 */
using UnityEngine;

public class CampHeroView : MonoBehaviour
{
    [SerializeField] SpriteRenderer heroShield;
    [SerializeField] SpriteRenderer heroWeapon;
    [SerializeField] SpriteRenderer heroHat;
    [SerializeField] SpriteRenderer eyeColor;

    HeroUpgradeManager heroUpgradeManager;

    public void UpdateView()
    {
        heroWeapon.sprite = heroUpgradeManager.CurrentHeroWeapon.Sprite;
        heroWeapon.color = heroUpgradeManager.CurrentHeroWeapon.Color;
        // The scale is taken from the item object's transform, so the sprite matches its size on
        // the item.
        heroWeapon.gameObject.transform.localScale = heroUpgradeManager.CurrentHeroWeapon.transform.localScale;
        heroShield.sprite = heroUpgradeManager.CurrentHeroShield.Sprite;
        heroShield.color = heroUpgradeManager.CurrentHeroShield.Color;
        heroShield.gameObject.transform.localScale = heroUpgradeManager.CurrentHeroShield.transform.localScale;
        heroHat.sprite = heroUpgradeManager.CurrentHeroHat;
        eyeColor.color = heroUpgradeManager.CurrentHeroEyeColor;
        Debug.Log(heroUpgradeManager.CurrentHeroEyeColor);
    }

    void Awake()
    {
        heroUpgradeManager = FindObjectOfType<HeroUpgradeManager>();
    }
}
