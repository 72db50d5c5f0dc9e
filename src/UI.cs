using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the plant selector, the mana bar and the ability cooldown display. Awake records the
/// panel's children and the bars' full scales. Init must fill the plant costs before SetMana runs,
/// because SetMana indexes into costs. Panel children are read in reverse, so plant i maps to child
/// n_plants - i - 1.
/// </summary>
public class UI : MonoBehaviour
{
    [SerializeField] 
    GameObject panel, selector, mana_bar, ability_cooldown;

    List<GameObject> options = new List<GameObject>();
    List<float> costs = new List<float>();

    int n_plants;
    float ability_cost;

    Vector3 bar_maxSize, cooldown_maxSize;
    Image bar;

    void Awake()
    {
        bar = mana_bar.GetComponent<Image>();
        bar_maxSize = bar.transform.localScale;
        cooldown_maxSize = ability_cooldown.transform.localScale;

        n_plants = panel.transform.childCount;
        for (int i = 0; i < n_plants; i++)
        {
            options.Add(panel.transform.GetChild(i).gameObject);
        }
    }

    void Start()
    {
        SelectPlant(0);
    }

    public void Init(CharacterController2D.Plant[] plants, float ability_cost)
    {
        for (int i = 0; i < plants.Length; i++)
        {
            costs.Add(plants[i].cost);
        }
        this.ability_cost = ability_cost;
    }

    public void SelectPlant(int i)
    {
        // With three children, plant 0 is the last child (index 2) and plant 2 is the first; an
        // index equal to or above the child count is ignored.
        if (i < n_plants)
            selector.transform.position = panel.transform.GetChild(n_plants - i - 1).transform.position;
    }

    public void SetMana(float cur, float max)
    {
        // The bar width scales with cur/max: cur 30 of max 60 gives half the full x scale.
        float ratio = cur / max;
        bar.transform.localScale = new Vector3(ratio * bar_maxSize.x, bar_maxSize.y, bar_maxSize.z);
        for (int i = 0; i < n_plants; i++)
        {
            panel.transform.GetChild(n_plants - i - 1).GetChild(0)
                .GetComponent<Image>().color = (costs[i % costs.Count] > cur) ? Color.red : Color.white;
        }
    }

    public void SetCooldown(float cur, float max)
    {
        // The overlay shrinks vertically as cur nears max: at cur 0 it is full height, and at cur
        // equal to max its height is zero.
        float ratio = cur / max;
        ability_cooldown.transform.localScale = new Vector3(cooldown_maxSize.x, (1f-ratio) * cooldown_maxSize.y, cooldown_maxSize.z);
    }
}
