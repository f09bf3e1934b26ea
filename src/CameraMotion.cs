/*
 * Moves the camera either around a looping pivot path on levels at or below zero, or in an orbit
 * around the object named "Chase" during play. Start builds the path and records the starting
 * position and angles. LateUpdate turns mouse drags into yaw and pitch, smooths them, places the
 * camera distance units behind the target and copies the rotation onto the target. A press that
 * starts within 0.4 seconds of the previous one fires a projectile. The zoom methods change the
 * shared static distance, and the strafe methods tween the target, staying within distanceMax of
 * the camera's starting position.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class CameraMotion : MonoBehaviour
{
		
    /// <summary>
    /// Target yaw (x) and pitch (y) in degrees, seeded from the starting Euler angles and changed
    /// by mouse drags.
    /// </summary>
    private float x;
    private float y;
    /// <summary>
    /// Velocity state that Mathf.SmoothDamp carries from frame to frame for xSmooth and ySmooth.
    /// </summary>
    private float xVelocity;
    private float yVelocity;
    /// <summary>
    /// Static, so every instance shares one orbit distance; the zoom steps keep it within
    /// distanceMin..distanceMax.
    /// </summary>
    public static float distance = 10.0f;
    public static float distanceMin = 10.0f;
    public static float distanceMax = 100.0f;  
    private float xSmooth;
    private float ySmooth;
    public bool enabled = true;
    /// <summary>
    /// Static copies of the last computed camera pose, written on each in-game LateUpdate and
    /// printed by shoot.
    /// </summary>
    public static Vector3 cam_position;
    public static Quaternion cam_rotation;
    private GameObject target = null;

    private Vector3 ini_pos;
    public GameObject projectilePrefab;
    public AudioClip s_laser;

    /// <summary>
    /// Time.time of the last press start, used to detect a double click.
    /// </summary>
    private float ts_last_click;

    private void Start()
    {
        ini_pos = transform.position;

        // Levels -1 and 0 get a path loop: -1 takes 120 seconds and faces along the path, and 0
        // takes 80 seconds.
        if (GameCore.current_level <= 0)
        {
            string route = string.Empty;
            float seconds = 80.0f;
            bool orientToPath = false;

            if (GameCore.current_level == -1)
            {
                route = "Pivot01,Pivot02,Pivot03,Pivot04";
                seconds = 120.0f;
                orientToPath = true;
            }
            else if (GameCore.current_level == 0)
            {
                route = "Pivot01,Pivot02,Pivot03,Pivot04";
            }

            if (route != null)
            {
                string[] pivotNames = route.Split(',');
                // One extra slot lets the path close back on its first point; four pivots give
                // five points, the last copying Pivot01, so the loop has no jump.
                Vector3[] path = new Vector3[pivotNames.Length + 1];

                for (int i = 0; i < pivotNames.Length; ++i)
                {
                    GameObject pivot = GameObject.Find(pivotNames[i]);
                    // A pivot that is not found leaves its slot at Vector3.zero.
                    if (pivot != null)
                    {
                        path[i] = pivot.transform.position;
                    }
                }

                if (path.Length >= 2)
                {
                    path[pivotNames.Length] = path[0];
                    // Puts the camera on the first point so the tween starts there.
                    gameObject.transform.position = path[0];
                }

                iTween.MoveTo(gameObject, iTween.Hash(
                    "path", path,
                    "time", seconds,
                    "easetype", iTween.EaseType.linear,
                    "looptype", iTween.LoopType.loop,
                    "orienttopath", orientToPath));
            }
        }

        // Euler y is yaw and x is pitch, matching Quaternion.Euler(ySmooth, xSmooth, 0) in
        // LateUpdate.
        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        target = GameObject.Find("Chase");
        // Make the rigid body not change rotation
        if (rigidbody)
            rigidbody.freezeRotation = true;
    }

    private void shoot()
    {
        if (GameCore.can_shoot())
        {
            audio.PlayOneShot(s_laser);
            // Ray through the cursor; the projectile spawns 2 units along it from the camera and
            // is pushed along it with force 110.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            float padding = 2.0f;

            GameObject projectile =
                (GameObject) Instantiate(projectilePrefab, gameObject.transform.position + padding * ray.direction,
                                         gameObject.transform.rotation);
            projectile.rigidbody.AddForce(ray.direction*110);

            GameCore.notify_shoot();

            GameCore.debug("Position: (" + cam_position.x + " , " + cam_position.y + " , " + cam_position.z + ")\n");
            GameCore.debug("Rotation: (" + cam_rotation.x + " , " + cam_rotation.y + " , " + cam_rotation.z + " , " + cam_rotation.w + ")\n");
        }	
    }

    public void zoom_in()
    {
        // Steps of 5, clamped to the range; from 12, zoom_in gives 7, which clamps to 10.
        distance -= 5.0f;
        if (distance < distanceMin)
        {
            distance = distanceMin;
        }
    }

    public void zoom_out()
    {
        distance += 5.0f;
        if (distance > distanceMax)
        {
            distance = distanceMax;
        }
    }

    public bool can_zoom_in()
    {
        // The comparisons are strict, so these return false once distance sits at its limit.
        return distance > distanceMin;
    }

    public bool can_zoom_out()
    {
        return distance < distanceMax;
    }

    private Vector3 GetWorldPosAtViewportPoint(float vx, float vy)
    {
        // Casts through a viewport point to the y = 0 ground plane and returns the point at the
        // ray distance that Plane.Raycast reports.
        Ray r = camera.ViewportPointToRay(new Vector3(vx, vy, 0));
        Plane p = new Plane(Vector3.up, Vector3.zero);
        float d;
        p.Raycast(r, out d);

        Debug.Log("distance to ground:" + d);

        return r.GetPoint(d);
    }

    private Vector3 dragStart = Vector3.zero;

    public void cancel_last_click()
    {
        // Vector3.zero means no drag is in progress; resetting it makes the next press count as a
        // new click, and zeroing the timestamp keeps that press from counting as a double click.
        dragStart = Vector3.zero;
        ts_last_click = 0.0f;
    }

    public void strafe_right()
    {
        // Moves the target 5 units along its right axis over one second, only if the destination
        // stays within distanceMax of the camera's starting position.
        Vector3 new_pos = target.transform.position + 5.0f * target.transform.right;
        if (Vector3.Distance(new_pos, ini_pos) <= distanceMax)
        {
            iTween.MoveTo(target, new_pos, 1.0f);
        }
    }

    public void strafe_left()
    {
        Vector3 new_pos = target.transform.position - 5.0f * target.transform.right;
        if (Vector3.Distance(new_pos, ini_pos) <= distanceMax)
        {
            iTween.MoveTo(target, new_pos, 1.0f);
        }
    }

    public void strafe_forward()
    {
        Vector3 forward = target.transform.forward;
        // Flattening forward keeps the move horizontal whatever the target's pitch, which
        // LateUpdate copies from the camera.
        forward.y = 0;
        Vector3 new_pos = target.transform.position + 5.0f * forward;
        if (Vector3.Distance(new_pos, ini_pos) <= distanceMax)
        {
            iTween.MoveTo(target, new_pos, 1.0f);
        }
    }

    public void strafe_backward()
    {
        Vector3 forward = target.transform.forward;
        forward.y = 0;
        Vector3 new_pos = target.transform.position - 5.0f * forward;
        if (Vector3.Distance(new_pos, ini_pos) <= distanceMax)
        {
            iTween.MoveTo(target, new_pos, 1.0f);
        }
    }

    private float xSpeed = 100.0f;
    private float ySpeed = 200.0f;
    private float yMinLimit = -10.0f;
    private float yMaxLimit = 80f;
    private float smoothTime = 0.1f;
    private bool first_frame = true;
    private Vector3 posSmooth = Vector3.zero;

    private void LateUpdate()
    {
        // On path-loop levels the camera only looks at the target; the orbit branch runs only in
        // game on later levels.
        if (GameCore.current_level <= 0 && target)
        {
            transform.LookAt(target.transform);
        }
        else if (GameCore.is_ingame() && target)
        {
            // On the first in-game frame smoothTime is 0, so the smoothed angles jump straight to
            // their targets; it goes back to 0.1 at the end of the frame.
            if (first_frame)
            {
                first_frame = false;
                smoothTime = 0.0f;
            }

            if (enabled)
            {
                if (Input.GetMouseButton(0))
                {
                    // A press is starting: record the drag start, and fire if it comes within 0.4
                    // seconds of the previous press start.
                    if (dragStart == Vector3.zero)
                    {

                        dragStart = Input.mousePosition;
                        if (Time.time - ts_last_click < 0.4f)
                        {
                            shoot();
                        }
                        ts_last_click = Time.time;
                    }
                    else
                    {
                        // The horizontal axis is scaled by 4 and the vertical by 2; a step beyond
                        // ±10 is set to ±20.
                        float x_step = Input.GetAxis("Mouse X") * xSpeed * 0.04f;
                        float y_step = Input.GetAxis("Mouse Y") * ySpeed * 0.01f;

                        if (x_step > 10.0f)
                        {
                            x_step = 20.0f;
                        }

                        if (y_step > 10.0f)
                        {
                            y_step = 20.0f;
                        }

                        if (x_step < -10.0f)
                        {
                            x_step = -20.0f;
                        }

                        if (y_step < -10.0f)
                        {
                            y_step = -20.0f;
                        }

                        x += x_step;
                        // y is subtracted, so dragging up lowers the pitch.
                        y -= y_step;
                    }
                }
                else
                {
                    dragStart = Vector3.zero;
                }
            }

            // Limit mouse speed
            xSmooth = Mathf.SmoothDamp(xSmooth, x, ref xVelocity, smoothTime);
            ySmooth = Mathf.SmoothDamp(ySmooth, y, ref yVelocity, smoothTime);

            // Clamps pitch to -10..80; it comes after this frame's smoothing, so the limit takes
            // effect from the next frame.
            if (y < yMinLimit)
            {
                y = yMinLimit;
            }

            if (y > yMaxLimit)
            {
                y = yMaxLimit;
            }

            Quaternion rotation = Quaternion.Euler(ySmooth, xSmooth, 0);

            posSmooth = target.transform.position; 

            cam_rotation = rotation;
            // Rotating (0,0,-distance) puts the camera distance units behind the target along the
            // view; with zero angles and distance 10, it sits 10 units toward minus z from the
            // target.
            cam_position = rotation * new Vector3(0.0f, 0.0f, -distance) + posSmooth;

            transform.rotation = cam_rotation;
            transform.position = cam_position;
            smoothTime = 0.1f;
            // Giving the target the camera's rotation makes the strafe directions follow the view.
            target.transform.rotation = rotation;
        }

    }

    static float ClampAngle(float angle, float min, float max)
    {
        // Wraps by 360 once, only past ±360, then clamps to min..max.
        if (angle < -360F)
        {
            angle += 360F;
        }

        if (angle > 360F)
        {
            angle -= 360F;
        }

        return Mathf.Clamp(angle, min, max);
    }
}
