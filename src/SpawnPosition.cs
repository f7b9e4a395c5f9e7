/*
 * One lane's spawn kind and the last vehicle spawned there.
 */
using UnityEngine;

public class SpawnPosition : MonoBehaviour
{
    public SpawnPositionID spawnPositionID;
    public CarMovementController lastSpawnedVehicle;
}
