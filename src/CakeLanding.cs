using UnityEngine;

/// <summary>
/// On the fired cake. The first time it lands on a road cake, or on a cake already stacked on one,
/// it joins that road cake's tower and is scored.
/// </summary>
public class CakeLanding : MonoBehaviour
{
    bool isLanded;

    void OnCollisionEnter(Collision collision)
    {
        Transform tower = collision.transform;
        if (tower.tag != "FirstCake" && tower.parent != null)
        {
            tower = tower.parent;
        }
        if (isLanded || tower.tag != "FirstCake")
        {
            return;
        }
        isLanded = true;

        int cakesOnTower = 0;
        for (int i = 0; i < tower.childCount; i++)
        {
            if (tower.GetChild(i).GetComponent<CakeLanding>() != null)
            {
                cakesOnTower++;
            }
        }
        transform.SetParent(tower);
        GameController.Instance.ScoreLandedCake(cakesOnTower);
    }
}
