using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{

    public Image Bar;
    public float Fill;

    // Use this for initialization
    void Start()
    {
        Fill = 1.0f;
    }

    // Update is called once per frame
    void Update()
    {
        // Drains at 0.1 per second, so a full bar empties in 10 seconds; nothing stops it going
        // below zero.
        Fill -= Time.deltaTime * 0.1f;
        Bar.fillAmount = Fill;
    }
}
