using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boss HP gauge: the Image's fillAmount shows the HP left as a share of the maximum.
/// </summary>
public class BossHPGageControl : MonoBehaviour
{
    private float maxHp;
    private float hp;

    public void SetMaxBossHp(float maxHp)
    {
        this.maxHp = maxHp;
        this.hp = maxHp;
        GetComponent<Image>().fillAmount = 1;
    }

    /// <summary>
    /// Lowers the HP by pow and returns true when no HP is left.
    /// </summary>
    public bool DamageBossHp(float pow)
    {
        hp -= pow;
        GetComponent<Image>().fillAmount = Mathf.Max(hp, 0) / maxHp;
        return hp <= 0;
    }
}
