/*
 * Shows its UI contents only while the camera is in the room it belongs to, and raises RoomActive
 * each time that room is entered.
 */
using UnityEngine;

public class CameraRoomUI : MonoBehaviour
{
    public GlobalData.CameraRoomsIndex cameraRoomItBelongs;
    public GameObject uiContents;
    public bool activeByDefault;

    public delegate void OnRoomActive();
    public event OnRoomActive RoomActive;
    void Awake()
    {
        // When activeByDefault is unset, Awake leaves the contents as they were set in the scene.
        if(activeByDefault)
        {
            uiContents.SetActive(true);
        }
    }
    void Start()
    {
        CameraMovement.Instance.RoomChanged += OnRoomChanged;
    }

    private void OnRoomChanged(int cameraRoomIndex)
    {
        if((int)cameraRoomItBelongs == cameraRoomIndex)
        {
            uiContents.SetActive(true);
            RoomActive?.Invoke();
        }
        else
        {
            uiContents.SetActive(false);
        }
    }
}
