/*
 * Replays a recorded ghost run by blending between stored samples in ghostData.bps, which are
 * spaced one BikeController.recordTime apart. SetGhostData must run before Start, because Start
 * reads the sample count. Each Update then moves and turns the bike between the current sample and
 * the next one. The index advances once that interval has elapsed.
 */
using UnityEngine;

public class GhostBike : MonoBehaviour
{
    [HideInInspector]
    public GhostData ghostData;
    public Transform bike;
    public Transform[] wheels;
    public Renderer renderer;

    private int currentBpsIndex;
    private float elapsedTime;
    private float fullElapsedTime;
    private int bpsCount;

    public void SetGhostData(GhostData gd)
    { 
        ghostData = gd;
    }

    private void Start()
    {
        var data = BikeDatas.GetBikeDataByID(BikeController.Instance.bike.bikeType);

        float maxSpeed = data.MaxSpeed[User.GetBikeLevel(BikeController.Instance.bike.bikeType, eUpgrade.speed)];

        // Playback starts at sample 3, so the index-1 read in UpdatePosition stays in range.
        currentBpsIndex = 3;
        elapsedTime = 0.0f;

        bpsCount = ghostData.bps.Count;
    }

    void Update()
    {
        // Playback stops once index+1 would pass the last sample; with 10 samples, the last pair
        // blended is 8 and 9.
        if (currentBpsIndex > bpsCount - 2)
            return;

        elapsedTime += Time.deltaTime;


        UpdatePosition();
        UpdateRotation();


        if (elapsedTime >= BikeController.recordTime)
        {
            // Subtracting instead of zeroing keeps the overshoot, so the sample timing does not
            // drift.
            elapsedTime -= BikeController.recordTime;
            currentBpsIndex++;
        }

    }

    private void UpdatePosition()
    {
        Vector2 position1 = currentBpsIndex == 0 ? Vector2.zero : ghostData.bps[currentBpsIndex - 1].pos;
        Vector2 position2 = ghostData.bps[currentBpsIndex].pos;
        Vector2 position3 = ghostData.bps[currentBpsIndex + 1].pos;
        Vector2 position4 = ghostData.bps[Mathf.Min(currentBpsIndex + 2, bpsCount - 1)].pos;

        fullElapsedTime += Time.deltaTime;

        // For the first 10 seconds, all four points are pulled toward x = 5 and raised in y. At
        // 2.5 s, k = 0.25, so each y gets +3.75.
        if (fullElapsedTime < 10)
        {
            float k = fullElapsedTime / 10;
            position1.x = Mathf.Lerp(5, position1.x, k);
            position2.x = Mathf.Lerp(5, position2.x, k);
            position3.x = Mathf.Lerp(5, position3.x, k);
            position4.x = Mathf.Lerp(5, position4.x, k);
            
            position1.y += Mathf.Lerp(5, 0, k);
            position2.y += Mathf.Lerp(5, 0, k);
            position3.y += Mathf.Lerp(5, 0, k);
            position4.y += Mathf.Lerp(5, 0, k);
        }

        Vector2 t1 = position2 - position1;
        Vector2 t2 = position4 - position3;

        float v = elapsedTime / BikeController.recordTime;

        var pos = Util.Hermite(position2, t1, position3, t2, v);
        // The recorded 2D y becomes world z, and world y is set to 0.
        pos.z = pos.y;
        pos.y = 0;

        transform.position = pos;


        var minY = renderer.bounds.min.y;
        // Raises the ghost so the lowest point of its renderer bounds sits at 0.
        if (minY < 0)
            transform.Translate(0, -minY, 0);

    }

    private void UpdateRotation()
    {
        Vector3 rot1 = ghostData.bps[currentBpsIndex].rot;
        Vector3 rot2 = ghostData.bps[currentBpsIndex + 1].rot;
        float v = elapsedTime / BikeController.recordTime;

        transform.rotation = Quaternion.Lerp(Quaternion.Euler(rot1), Quaternion.Euler(rot2), v);

        Vector2 position1 = ghostData.bps[currentBpsIndex].pos;
        Vector2 position2 = ghostData.bps[currentBpsIndex + 1].pos;

        // The forward distance per interval, scaled by 100, sets how many degrees per second the
        // wheels turn.
        float RPM = (position2.y - position1.y) / BikeController.recordTime;

        foreach (var item in wheels)
        {
            item.Rotate(Vector3.left, Time.deltaTime * RPM * 100);
        }
    }

    public float GetFinishTime()
    {
        return ghostData.finishTime;
    }
}
