/*
 * Player marker on the map that carries the pet and switches between the normal camera and an AR
 * camera. Start subscribes to GPS and camera-mode changes and looks up the pet, AR camera and
 * touch controls under this object. Each frame outside AR view, the pet is turned by the compass
 * manager. In compass mode the camera parent follows the pet's rotation, easing in after
 * InitCameraRoot(true). Entering AR hides the pet, aligns the AR camera with the true heading and
 * turns off fog, zoom and rotation; leaving AR reverses this.
 */
using UnityEngine;
using System;
using UnityBase.Pattern;

/// <summary>
/// Player_marker
/// </summary>
public class PlayerMarker : MapBoxMarker
{
    private GameObject petObject; //펫 오브젝트


    private Camera ViewCamera;
    private TouchRotate _tcRotate;
    private TouchZoom _tcZoom;

    //초기 컴파스 회전값
    private bool InitCameraRotate;
    /// <summary>
    /// Blend factor for the compass easing: reset to 0 by InitCameraRoot and raised by 0.2 each
    /// frame.
    /// </summary>
    private float InitCameraRotateValue;

    public TouchRotate tcRotate
    {
        get { return _tcRotate; }
    }

    public TouchZoom tcZoom
    {
        get { return _tcZoom; }
    }

    /// <summary>
    /// AR카메라 변경 Value true : ARMODE
    /// </summary>
    public event System.Action<bool> On_ARCamera = state => { };

    // Use this for initialization
    public override void Start()
    {
        base.Start();
        NaviManager._Instance.On_ChangeGPSPosition += MapBoxMarker_On_ChangeGPSPosition;
        _uiManager.On_ChangeCameraMode += UIManager_On_ChangeCameraMode;

        ViewCamera = Camera.main;
        petObject = transform.Find("Pet").gameObject; //마커 펫

        ARCamera = transform.Find("ARCamera").gameObject; //카메라 모드 - ar 펫
        _tcRotate = transform.Find("CameraRoot").GetComponent<TouchRotate>();
        _tcZoom = transform.Find("CameraRoot").GetComponent<TouchZoom>();
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();

        //나침반 보기라면 카메라 회전처리
        if (NaviManager._Instance != null)
        {
            // Only outside AR view does the compass manager turn the pet.
            if (_uiManager.CameraMode != UINavi.CameraViewMode.ARView) //ar뷰가 아닐때 - nomal, map에서만
                SingletonObject<CompasManager>._Instance.SetRotate(petObject.transform, Vector3.up);

            if (NaviManager._Instance._CompasRotationMode)
            {
                if (InitCameraRotate)
                {
                    // Easing: each frame lerps toward the pet rotation with factors 0, 0.2, 0.4
                    // and so on; once the value passes 1, the rotation snaps exactly and easing
                    // ends.
                    if (InitCameraRotateValue > 1f)
                    {
                        ViewCamera.transform.parent.localRotation = petObject.transform.localRotation;
                        InitCameraRotate = false;
                    }
                    else
                    {
                        ViewCamera.transform.parent.transform.localRotation = Quaternion.Lerp(ViewCamera.transform.parent.transform.localRotation, petObject.transform.localRotation, InitCameraRotateValue);
                        InitCameraRotateValue += 0.2f;
                    }
                }
                else
                {
                    // After easing, the camera parent copies the pet's rotation every frame.
                    ViewCamera.transform.parent.localRotation = petObject.transform.localRotation;
                }
            }
        }
    }

    //카메라 초기 위치
    public void InitCameraRoot(bool CompasState)
    {
        if (CompasState)
        {
            InitCameraRotateValue = 0f;
            InitCameraRotate = true;
        }

        // Touch rotation is turned off while compass mode drives the camera, and back on
        // otherwise.
        _tcRotate.SetState(!CompasState);
    }

    #region method
    /// <summary>
    /// AR카메라 셋
    /// </summary>
    /// <param name="value"></param>
    private void Set_ARCamera(bool value)
    {
        // The pet is hidden in AR and shown otherwise.
        petObject.gameObject.SetActive(!value);

        if (value == false)
        {
            // Back in normal view the pet restarts "move"; the pet object must carry a
            // PetControll.
            petObject.GetComponent<PetControll>().PlayAnimation("move");
        }
        else
        {
            // Sets the AR camera's yaw to the compass true heading, so the AR view lines up with
            // true north.
            ARCamera.transform.localRotation = Quaternion.Euler(new Vector3(0, SingletonObject<CompasManager>._Instance.GetTrueHeading(), 0));
        }

        ARCamera.SetActive(value);
        // Listeners receive true on entering AR and false on leaving it.
        On_ARCamera(value);
        // Fog, pinch zoom and touch rotation are all off while in AR and restored when it ends.
        RenderSettings.fog = !value;
        _tcZoom.SetState(!value);
        _tcRotate.SetState(!value);
    }
    #endregion


    #region event
    /// <summary>
    /// gps 변경 
    /// </summary>
    /// <param name="GPSData"></param>
    public void MapBoxMarker_On_ChangeGPSPosition(Mapbox.Utils.Vector2d GPSData)
    {
        // Stores the new GPS coordinate in the base marker's position field.
        GPSPosition = GPSData;
    }

    /// <summary>
    /// UI 카메라 모드변경
    /// </summary>
    /// <param name="mode"></param>
    private void UIManager_On_ChangeCameraMode(UINavi.CameraViewMode mode)
    {
        // Only Nomal and ARView change the camera setup; other modes leave it as it is.
        switch (mode)
        {
            case UINavi.CameraViewMode.Nomal:
                Set_ARCamera(false);
                break;
            case UINavi.CameraViewMode.ARView:
                Set_ARCamera(true);
                break;
        }
    }
    #endregion
}
