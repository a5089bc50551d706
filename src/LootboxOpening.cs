/*
 * Pulses the object's uniform scale back and forth between minScale and maxScale, and resets it to
 * 1 when the component is destroyed.
 */
using UnityEngine;

public class LootboxOpening : MonoBehaviour
{
    private bool direction;
    public float maxScale = 1.15f;
   public float minScale = 0.85f;
    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (direction)
        {
            // Each frame closes 5% of the gap, so the target is never exactly reached. The 0.01
            // margin flips direction, for example at 1.14 on the way to 1.15.
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(maxScale, maxScale, maxScale), 0.05f);
            if (transform.localScale.x >= maxScale - 0.01f)
            {
                direction = false;
            }
        }
        else
        {
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(minScale, minScale, minScale), 0.05f);
            if (transform.localScale.x <= minScale + 0.01f)
            {
                direction = true;
            }
        }
    }

    private void OnDestroy()
    {
        transform.localScale = Vector3.one;
    }
}
