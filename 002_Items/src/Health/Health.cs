/*
 * Tracks a float health value and notifies OnDamage, OnHeal and OnDeath listeners. Damage is
 * subtracted with no lower bound, while heals are clamped to maxHealth. TakeDamage can also spawn
 * a floating hit number and a blood prefab. It calls Die once health reaches zero or below, and
 * Die can deactivate the object, destroy it, or both.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Health
{
 public class Health : MonoBehaviour
 {
  public float currentHealth = 100f;
  public bool disableOnDeath;
  public float maxHealth = 100f;
  public bool destroyOnDeath = true;

  [SerializeField] private bool spawnHitText;
  [SerializeField] private GameObject hitText;
  
  
  public OnDamageDelegate OnDamage;
  public OnHealDelegate OnHeal;
  public OnDeathDelegate OnDeath;
  
  [FormerlySerializedAs("Bloodprefab")] 
  public GameObject bloodPrefab;
  

  public void TakeDamage(float damage)
  {
   // Listeners run before currentHealth is reduced, so they still read the value from before the
   // hit.
   OnDamage?.Invoke(damage);
   if (spawnHitText && hitText != null)
   {
    var go = Instantiate(hitText, transform.position, Quaternion.identity);
    go.GetComponent<HitText>().SetText(Mathf.RoundToInt(damage).ToString());
   }
   
   currentHealth = currentHealth - damage;

   if (currentHealth <= 0)
   {
    Die();
   }

   if (bloodPrefab == null)
   {
    return;
   }

   Vector3 position = transform.position;
   // The blood is placed 0.2 units below the object's position and is spawned even when this hit
   // killed it.
   Instantiate(bloodPrefab, new Vector3(position.x, position.y - 0.2f, position.z), Quaternion.identity);
  }

  public void IncreaseHealth(float amount)
  {
   OnHeal?.Invoke(amount);
   // Example: with maxHealth 100 and currentHealth 95, healing 10 gives 100, yet OnHeal still
   // receives the full 10.
   currentHealth = Mathf.Clamp(currentHealth + amount, 0, maxHealth);
  }

  private void Die()
  {
   OnDeath?.Invoke();

   if (disableOnDeath)
   {
    gameObject.SetActive(false);
   }

   if (destroyOnDeath)
   {
    Destroy(gameObject);
   }
  }
 }
}
