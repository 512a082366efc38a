using TMPro;
using UnityEngine;

/// <summary>
/// The number that pops up where a Health takes damage. It removes itself after lifeTime seconds.
/// </summary>
public class HitText : MonoBehaviour
{
    [SerializeField] private float lifeTime = 0.6f;

    void Start()
    {
        Destroy(gameObject, lifeTime);
    }

    public void SetText(string text)
    {
        GetComponentInChildren<TextMeshProUGUI>().text = text;
    }
}
