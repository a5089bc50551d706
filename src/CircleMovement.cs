using UnityEngine;

public partial class CircleMovement : MonoBehaviour
{
    public GameObject Center;
    float rLenght;
    Vector3 c, p, r, n;

    public float radius = 1.0f;
    public float speed = 1.0f;

    // Start is called before the first frame update
    void Start()
    {
        c = Center.transform.position;
        // Orbit radius is fixed here as the starting distance from Center.
        rLenght = (this.transform.position-c).magnitude;
    }

    // Update is called once per frame
    void Update()
    {
        //calc p
        p = this.transform.position;
        //calc r
        r = p-c;
        // Snapping back to rLenght each frame keeps the tangent steps from drifting outward.
        r = r.normalized * rLenght;

                //calc tengent
        n = (Quaternion.Euler(0, -90, 0) * r.normalized).normalized;
        //calc n
        n = n.normalized*speed;

        //calc p=c+r+n
        this.transform.position = c + r + n;
    }
}
