/*
 * Item whose Use only writes a debug log message.
 */
using UnityEngine;
using Inventory;
using Enemies;

namespace Items
{
    public class Sword : AItem
    {
        
        public override void Use()
        {
            Debug.Log("Use Sword!");
        }
    }
}
