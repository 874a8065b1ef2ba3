/*
 * Moves the camera to the room chosen in roomToChange.
 */
using UnityEngine;

public class ChangeCameraRoomButton : MonoBehaviour
{
    public GlobalData.CameraRoomsIndex roomToChange;
    public void ChangeRoom()
    {
        CameraMovement.Instance.ChangeRoom(roomToChange);    
    }
}
