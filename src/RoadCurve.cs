/*
 * Bends the road by blending between two curve vectors over 200-metre stretches. At the end of
 * each stretch it may start or end a curve, and it passes the blended value to RoadControll.
 */
using UnityEngine;

public class RoadCurve : MonoBehaviour
{
    private const float eMinParticleGenDist = 100f;
    private Vector4 roadCurve1;
    private Vector4 roadCurve2;
    private float roadCurveStartedDistance;
    private bool isRoadCurving;

    private RoadControll roadControll;

    private float distance;

    private Road lastActivatedRoad;

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        // Needs a scene object named Game that carries a RoadControll component.
        roadControll = GameObject.Find("Game").GetComponent<RoadControll>();

        roadCurve1 = roadCurve2 = Vector4.zero;
        roadCurveStartedDistance = 0f;
        isRoadCurving = false;
        roadControll.Direction = roadCurve1;
    }

    public void SetDistanceTaken(float d)
    {
        // The argument is ignored; the distance comes from BikeController.
        distance = BikeController.Instance.GetDistance();

        // At the end of each 200 m stretch, the old target becomes the start, and a new target may
        // be picked.
        if (distance - roadCurveStartedDistance > 200.0f)
        {
            roadCurve1 = roadCurve2;
            if (isRoadCurving)
            {
                // While curving, each stretch has a 25% chance of straightening out.
                if (Random.value < 0.25f)
                {
                    roadCurve2 = Vector4.zero;
                    isRoadCurving = false;
                }
            }
            else
            {
                if (Random.value < 0.2f)
                {
                    // The range for x is 3 to 3, so x is always 3 and any new curve sets
                    // isRoadCurving to true; y is a random sideways bend.
                    roadCurve2 = new Vector4(Random.Range(3f, 3f), Random.Range(-2f, 2f), 0, 0);
                    isRoadCurving = Mathf.Abs(roadCurve2.x) > 0.5f;
                }
            }
            roadCurveStartedDistance = distance;
        }

        // The factor runs from 0 to 1 across the stretch, e.g. 100 m in gives a point halfway
        // between the two vectors.
        roadControll.Direction = Vector4.Lerp(roadCurve1, roadCurve2, (distance - roadCurveStartedDistance) / 200.0f);
    }
}
