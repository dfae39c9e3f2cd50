/*
 * Hidden panel offering five stat upgrades. ShowPanel reveals it. Each button hides it again and
 * forwards its StatUpgrades value to the scene's BaseGameController.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradePanel : MonoBehaviour
{
    [SerializeField]
    private Button maxHpButton;
    [SerializeField]
    private Button minDamageButton;
    [SerializeField]
    private Button maxDamageButton;
    [SerializeField]
    private Button fullHealButton;
    [SerializeField]
    private Button comboDamageButton;

    #region Public
    public void ShowPanel()
    {
        gameObject.SetActive(true);
    }
    #endregion //Public

    #region Private
    private void UpgradeStat(StatUpgrades stat)
    {
        gameObject.SetActive(false);
        // The controller is looked up with FindObjectOfType on every click and is never cached.
        FindObjectOfType<BaseGameController>().UpgradeStat(stat);
    }

    /// <summary>
    /// Each lambda captures the fixed StatUpgrades value for its own button.
    /// </summary>
    private void Awake()
    {
        maxHpButton.onClick.AddListener(() => UpgradeStat(StatUpgrades.MaxHp));
        minDamageButton.onClick.AddListener(() => UpgradeStat(StatUpgrades.MinDmg));
        maxDamageButton.onClick.AddListener(() => UpgradeStat(StatUpgrades.MaxDmg));
        fullHealButton.onClick.AddListener(() => UpgradeStat(StatUpgrades.FullHeal));
        comboDamageButton.onClick.AddListener(() => UpgradeStat(StatUpgrades.ComboDamage));
    }

    /// <summary>
    /// Hidden in Start, after Awake has wired the buttons. The object has to start active for both
    /// of them to run.
    /// </summary>
    private void Start()
    {
        gameObject.SetActive(false);
    }
    #endregion //Private
}
