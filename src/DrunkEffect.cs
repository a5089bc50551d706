/*
 * Sways the camera around a captured centre point while a static drunk flag is set, and passes
 * per-player drink levels to a shader material. Start and DeactivateDrunkMode zero the speed and
 * the levels, and ActivateDrunkMode switches the mode on after a delay. While the mode is on,
 * Update drifts the camera unless CameraPositionController is moving it. The two classes pass
 * camera control back and forth through that controller's static isEnabled flag.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Advertisements;

public partial class DrunkEffect : MonoBehaviour
{

    public static bool isDrunkModeOn;
    public float speed = 0.001f;
    public float maxDistance = 0.1f;
    public float maxAngle = 45f;
    float movement;
    Vector3 direction, pos, origo;
    bool isInitialized;
    float player1drunkness;
    float player2drunkness;
    public Material material;
    // Use this for initialization
    void Start()
    {
        material.SetFloat("_Change", ControllingCameraAspectScript.scaleheight);
        DeactivateDrunkMode();
        direction = UnityEngine.Random.insideUnitCircle;
        // The 2D random point's y becomes z, so the drift stays horizontal. Speed was just zeroed,
        // so this offset is zero until a drink raises speed.
        direction = new Vector3(direction.x, 0, direction.y) * speed;
        pos = transform.position;
    }

    void Update()
    {
        if (isDrunkModeOn)
        {
            // This is the distance moved since the last frame, because pos is refreshed at the end
            // of every Update.
            float moved = Vector3.Distance(transform.position, pos);
            if (!CameraPositionController.isEnabled)
            {
                MoveCamera();
            }
            // A new view turns CameraPositionController back on: the sway waits until it has
            // brought the camera there (moving, then nearly still), then sways around that view.
            else if (moved > 0 && moved < 0.0005f)
            {
                origo = transform.position;
                CameraPositionController.isEnabled = false;
            }
            pos = transform.position;
        }
    }

    private void CreateDirection()
    {
        pos = transform.position;
        float angle = UnityEngine.Random.Range(-maxAngle, maxAngle);
        direction = -direction;
        // The heading is reversed, then turned by up to maxAngle about the vertical axis. With
        // maxAngle 45, the new heading is within 45° of the opposite direction, and its length is
        // reset to speed.
        direction = (Quaternion.AngleAxis(angle, Vector3.up) * direction).normalized * speed;
    }

    public void Drink1()
    {
        // Each drink adds 0.01 to the level and to speed, so three drinks from zero give a speed
        // of 0.03.
        player1drunkness += 0.01f;
        speed += 0.01f;
        maxDistance += 0.005f;
        direction = UnityEngine.Random.insideUnitCircle;
        direction = new Vector3(direction.x, 0, direction.y) * speed;
        // In local matches the shader level is chosen through DrunkPlayer1 and DrunkPlayer2
        // instead.
        if (!LocalMatch.isLocalMatch)
        {
            material.SetFloat("_Drunkness", player1drunkness);
        }
    }

    public void Drink2()
    {
        player2drunkness += 0.01f;
        speed += 0.01f;
        maxDistance += 0.005f;
        direction = UnityEngine.Random.insideUnitCircle;
        direction = new Vector3(direction.x, 0, direction.y) * speed;
    }

    public class DrunkValues
    {
        public float drunkness = 0.0f;
    }


    public void DrunkPlayer1()
    {
        material.SetFloat("_Drunkness", player1drunkness);
    }

    public void DrunkPlayer2()
    {
        material.SetFloat("_Drunkness", player2drunkness);
    }

    void DrunkModeOn()
    {
        // origo is the centre the camera drifts around; it is captured when the mode turns on and
        // again when the camera reaches a new view (Update).
        origo = transform.position;
        player1drunkness = 0.0f;
        player2drunkness = 0.0f;
        isDrunkModeOn = true;
        Camera.main.GetComponent<DrunkImageRender>().enabled = true;
        CameraPositionController.isEnabled = false;
    }

    public void ActivateDrunkMode()
    {
        // DrunkModeOn is invoked by name, so renaming it silently breaks activation.
        Invoke("DrunkModeOn", 1.3f);
    }

    public void DeactivateDrunkMode()
    {
        maxDistance = 0.0f;
        player1drunkness = 0.0f;
        player2drunkness = 0.0f;
        Camera.main.GetComponent<DrunkImageRender>().enabled = false;
        speed = 0.0f;
        material.SetFloat("_Drunkness", 0.0f);
        isDrunkModeOn = false;
        CameraPositionController.isEnabled = true;
    }

    void MoveCamera()
    {
        movement += speed;
        // Each frame the camera closes 1% of the gap, so it slows as it nears the target.
        transform.position = Vector3.Lerp(transform.position, origo + direction, 0.01f);
       
        // A new direction also needs enough accumulated speed. At speed 0.02 that takes three
        // frames (0.06), and at speed 0 it never happens.
        if (Vector3.Distance(origo + direction, transform.position) < 0.05
            && movement > 0.05f)
        {
            CreateDirection();
            movement = 0.0f;
        }
    }
}
