using UnityEngine;

/// <summary>
/// Moves the camera between the rooms of the world.
/// </summary>
public class CameraMovement : MonoBehaviour
{
    public static CameraMovement Instance;

    /// <summary>
    /// Camera position of each room, in CameraRoomsIndex order.
    /// </summary>
    public Transform[] roomPositions;

    public delegate void OnRoomChanged(int cameraRoomIndex);
    public event OnRoomChanged RoomChanged;

    private void Awake()
    {
        Instance = this;
    }

    public void ChangeRoom(GlobalData.CameraRoomsIndex room)
    {
        Vector3 roomPosition = roomPositions[(int)room].position;
        transform.position = new Vector3(roomPosition.x, roomPosition.y, transform.position.z);
        RoomChanged?.Invoke((int)room);
    }
}
