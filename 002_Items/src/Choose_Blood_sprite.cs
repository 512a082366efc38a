using UnityEngine;

public class Choose_Blood_sprite : MonoBehaviour
{

    public Sprite[] BloodTypes;
    private int rand;

    // Start is called before the first frame update
    void Start()
    {
        // The int overload excludes the upper bound, so any index is valid; an empty array makes
        // this throw.
        rand = Random.Range(0, BloodTypes.Length);
        GetComponent<SpriteRenderer>().sprite = BloodTypes[rand];
    }
}
