/*
 * Equips the hero in Awake. It instantiates a weapon and shield, hangs them on the slot transforms
 * and hands them to Hero. It also applies the chosen hat sprite and eye colour when those
 * renderers are set.
 */
using UnityEngine;

[RequireComponent(typeof(Hero))]
public class HeroItemSetter : MonoBehaviour
{
    [SerializeField]
    Transform heroWeaponSlot;
    [SerializeField]
    Transform heroShieldSlot;
    [SerializeField]
    Item forceWeapon;
    [SerializeField]
    Item forceShield;
    [SerializeField]
    SpriteRenderer heroHat; //Object with hat sprite.
    [SerializeField]
    SpriteRenderer heroEyeColor;

    HeroUpgradeManager heroUpgradeManager;
    Hero hero;

    void Awake()
    {
        this.hero = this.GetComponent<Hero>();
        this.heroUpgradeManager = FindObjectOfType<HeroUpgradeManager>();

        Item weapon ;
        Item shield;

        // The forced pair is used only when both are assigned; otherwise both items come from
        // HeroUpgradeManager.
        if (forceWeapon && forceShield)
        {
            weapon = Instantiate(this.forceWeapon);//Used only for debug in Debug scene.
            shield = Instantiate(this.forceShield);
        }
        else
        {
            weapon = Instantiate(this.heroUpgradeManager.CurrentHeroWeapon);
            shield = Instantiate(this.heroUpgradeManager.CurrentHeroShield);
        }
        
        // worldPositionStays false keeps the prefab's local offsets relative to the slot.
        weapon.transform.SetParent(this.heroWeaponSlot, false);
        shield.transform.SetParent(this.heroShieldSlot, false);

        this.hero.WeaponItem = weapon;
        this.hero.ShieldItem = shield;

        if(this.heroHat != null)
        {
            this.heroHat.sprite = this.heroUpgradeManager.CurrentHeroHat;
        }
        if(this.heroEyeColor != null)
        {
            this.heroEyeColor.color = this.heroUpgradeManager.CurrentHeroEyeColor;
        }
       
       // Hero.Start and the super-ability point setter use these, so they must be set here in
       // Awake.
       this.hero.WeaponEffect = weapon.GetComponent<WeaponEffectManager>();
       this.hero.Weapon = weapon.GetComponent<Weapon>();
    }
}
