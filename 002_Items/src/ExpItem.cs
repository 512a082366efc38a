/*
 * When the gem starts, it asks the experience manager to try merging nearby gems of the same type.
 */
using UnityEngine;

public class ExpItem : MonoBehaviour
{
    public ExpType type;

    void Start()
    {
        Debug.Log("Gem Start!");
        ExpManager.Instance.UpgradeExpGem(type,gameObject);
    }
}
