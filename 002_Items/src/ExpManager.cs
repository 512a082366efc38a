using System;
using System.Collections.Generic;
using System.Linq;
using Inventory;
using UnityEngine;

[Serializable]
public class ExpItemState
{
    public ExpType Type;
    public GameObject obj;
}
public class ExpManager : Overridable.SingletonBehaviour<ExpManager>
{
    [SerializeField] private List<ExpItemState> expItemPrefabs;
    [SerializeField] private int collapseCount = 10;
    [SerializeField] private float checkRadius = 4.0f;
    [SerializeField] private LayerMask expLayer;

    /// <summary>
    /// Merges at least collapseCount same-type gems within checkRadius into one gem of the next
    /// type, carrying their summed drop count.
    /// </summary>
    public void UpgradeExpGem(ExpType type, GameObject obj)
    {
        // The last enum value is the top tier and has no next type to become.
        if (type == Enum.GetValues(typeof(ExpType)).Cast<ExpType>().Last())
            return;

        // The gem itself is included if it is on expLayer, so it counts toward collapseCount.
        var colliders = Physics2D.OverlapCircleAll(obj.transform.position, checkRadius, expLayer);
        if (colliders.Length == 0) return;

        // Find all gems of the same type in range
        var itemInRange = colliders.Select(x => x.GetComponent<ExpItem>())
            .Where(x => x != null && x.type == type)
            .Select(item => item.gameObject)
            .ToList();
        
        // check to be enough amount to join!
        if (itemInRange.Count < collapseCount) return;
        
        // find spawn point
        var position = itemInRange.FindCenter();
        
        // summation all drop count of Gem
        var sumDropCountGem = itemInRange.Select(x => x.GetComponent<GroundItem>())
            .Sum(x => x.dropCount);
        
        // build new gem
        var gem = Instantiate(GetPrefabByType(type + 1), position, Quaternion.identity);
        gem.GetComponent<GroundItem>().dropCount = sumDropCountGem;
        
        // destroy old gem; they go inactive first, so gems that start later this frame don't count
        // them again
        itemInRange.ForEach(x => x.SetActive(false));
        itemInRange.DestroyAll();

    }

    private GameObject GetPrefabByType(ExpType type)
    {
        return expItemPrefabs.FirstOrDefault(x => x.Type == type)?.obj;
    }
}
