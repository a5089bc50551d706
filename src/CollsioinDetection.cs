/*
 * Marks trick-game results when a ball touches this object: after Avoid a touch fails the avoid
 * goal, after Hit it passes the hit goal.
 */
using UnityEngine;

public class CollsioinDetection : MonoBehaviour
{
    
    bool isAvoidable, isHittable;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnCollisionEnter(Collision collision)
    {
        // Any name containing Ball counts, such as instantiated clones.
        if (collision.gameObject.name.Contains("Ball")){

            if (isAvoidable)
            {
                TrickGameScore.isObjectAvoidSucces = false;
            }
            if (isHittable)
            {
                TrickGameScore.isObjectHitSucces = true;
            }
        }
    }

    public void Avoid()
    {
        isAvoidable = true;
    }
    public void Hit()
    {
        isHittable = true;
    }
}
