/*
 * Drives the computer opponent's throws: during its turn Update waits on a Timeri, then Throw
 * spawns a ball, aims it at a cup found by CheckRaycasts and pushes it with a distance-scaled
 * force plus random spread. Turn state and the throw counter are static so AIMatch can read and
 * reset them. CheckRaycasts runs first in Throw because it refreshes dir, which the force is built
 * from.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class AI : MonoBehaviour
{
    public static int AIThrowCount = 0;
    public static bool isAITurn = true;

    private float maxX = 0.05f;
    private float maxZ = 0.8f;
    private Vector3 position;
    
    Timeri t;

    //ball
    public GameObject Ball;
    private GameObject ball;

    //target place
    private GameObject target;
    public GameObject AIBallThrowPosition;
    public int seeRadius = 3;
    bool isChecked = true;
    private Vector3 dir = Vector3.back;

    // Start is called before the first frame update
    void Start()
    {
        position = new Vector3(maxX, 0.4f, -maxZ);
        t = new Timeri();
    }

    // Update is called once per frame
    void Update()
    {
        if (isAITurn)
        {
            if (t.IsTime(2f))
            {
                Throw();
            }
        }
        else
        {
            // Holding elapsed at zero outside the AI's turn makes each turn's first throw wait the
            // full interval.
            t.elapsed = 0;
        }

    }

    void Throw()
    {
        CheckRaycasts();
        isChecked = false;
        AIThrowCount++;

        position = dir + (position / 15);
        ball = Instantiate(Ball);
        ball.transform.position = AIBallThrowPosition.transform.position;
        Vector3 force = Vector3.zero;
        // Spread radius shrinks with difficulty: difficulty 5 gives up to (9-5)/75 ≈ 0.053,
        // difficulty 9 gives none.
        Vector3 randomSpread = (UnityEngine.Random.insideUnitSphere * (9f - AIMatch.Rules.difficulty)) / 75;

        // Force scale steps up with distance to the target cup (y fixed at 0.4), e.g. a magnitude
        // of 2.05 picks 1.08; at 1.7 or below force stays zero.
        if (dir.magnitude > 2.1)
        {
            force = (dir.normalized * 1.14f) + randomSpread;
        }
        else if (dir.magnitude > 2)
        {
            force = (dir.normalized * 1.08f) + randomSpread;
        }
        else if (dir.magnitude > 1.9)
        {
            force = (dir.normalized * 1.02f) + randomSpread;
        }
        else if (dir.magnitude > 1.8)
        {
            force = (dir.normalized * 0.96f) + randomSpread;
        }
        else if (dir.magnitude > 1.7)
        {
            force = (dir.normalized * 0.9f) + randomSpread;
        }

        ball.GetComponent<Ball>().isThrown = true;
        ball.GetComponent<Rigidbody>().AddForce(force);
    }

    void CheckRaycasts()
    {
        float radius = seeRadius;
        int rayPartsCount = 20;
        float rayX, rayZ;
        // Fan of 21 rays from -105° to -75° in 1.5° steps, centred on -Z; with no own_cup hit dir
        // keeps its last value, starting as Vector3.back.
        float angle = -90f - 15f;
        Vector3 pos = new Vector3(AIBallThrowPosition.transform.position.x, 0.1f, AIBallThrowPosition.transform.position.z - 1f);
        List<RaycastHit> hits = new List<RaycastHit>();
        for (int i = 0; i < rayPartsCount + 1; i++)
        {
            rayZ = Mathf.Sin(Mathf.Deg2Rad * angle) * radius;
            rayX = Mathf.Cos(Mathf.Deg2Rad * angle) * radius;
            angle += 30f / rayPartsCount;

            RaycastHit hit;
            if (Physics.Raycast(pos, new Vector3(rayX, 0.01f, rayZ), out hit, seeRadius))
            {
                if (hit.transform.name == "own_cup")
                {
                    hits.Add(hit);
                }
            }

            Debug.DrawRay(pos, new Vector3(rayX, 0f, rayZ), Color.blue, 1f);
        }

        if (hits.Count > 0)
        {
            int rand = Random.Range(0, hits.Count);
            dir = -AIBallThrowPosition.transform.position + hits[rand].transform.gameObject.transform.position;
            dir = new Vector3(dir.x, 0.4f, dir.z);
        }
    }
}
