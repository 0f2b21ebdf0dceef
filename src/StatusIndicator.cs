using UnityEngine;

public class StatusIndicator : MonoBehaviour
{
    public RectTransform healthBarRect;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// maxHealth of zero makes the ratio infinite or NaN.
    /// </summary>
    public void SetHealth(float curHealth, float maxHealth)
    {
        float _health = curHealth / maxHealth;
        // Health ratio times 0.03 sets x scale; e.g. 50/100 gives 0.015, full health 0.03; y and z
        // kept.
        healthBarRect.localScale = new Vector3(_health * 0.03f, healthBarRect.localScale.y, healthBarRect.localScale.z);
    }
}
