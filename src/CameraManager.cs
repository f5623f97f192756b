/*
 * Positions the main camera, or this object's own transform when there is no main camera.
 * LateUpdate_Custom must be called once a frame by its owner. It first clamps the zoom, then runs
 * one mode in priority order: following a target, swooping, or residual drift after a drag. DragBy
 * cancels following and swooping and records a velocity, and ReleaseDrag starts the drift from
 * that velocity. Every move goes through MoveTo, which clamps x and y to bounds once bounds has
 * been set.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Moves the main camera: drags, swoops, following an object, residual drag, within bounds.</summary>
public class CameraManager : Singleton<CameraManager>
{
    /// <summary>Seconds a released drag keeps moving, per scene.</summary>
    public static Dictionary<SceneID, float> s_residualDragTimesPerScene = new Dictionary<SceneID, float>
    {
        { SceneID.Scene_WorldMap, 0.4f },
        { SceneID.Scene_Level, 0.25f },
    };

    /// <summary>
    /// This is a rate per second: each frame the camera covers Clamp01(deltaTime * 6) of the
    /// remaining gap. At 60 fps that is a tenth of the gap, so the camera slows as it closes in.
    /// </summary>
    const float k_swoopSpeed = 6f;

    public float zoomMin = 1f;
    public float zoomMax = 12f;
    public bool LockedToHorizontal;
    public bool isLocked;
    public float residualDragTime;

    Bounds m_bounds;
    /// <summary>
    /// Stays false until bounds is assigned, and until then MoveTo does not clamp at all.
    /// </summary>
    bool m_hasBounds;
    bool m_swooping;
    Vector3 m_swoopTarget;
    float m_swoopZoom;
    float m_swoopDelay;
    DrawnObject m_followTarget;
    Vector3 m_dragVelocity;
    float m_residualTimeLeft;

    public Bounds bounds
    {
        get { return m_bounds; }
        set
        {
            m_bounds = value;
            m_hasBounds = true;
        }
    }

    Transform CameraTransform
    {
        get
        {
            Camera camera = Camera.main;
            return camera != null ? camera.transform : transform;
        }
    }

    /// <summary>Glides to (x, y) shifted by screen pixels, zooming unless zoom is 0, after a delay.</summary>
    public void SwoopTo(float x, float y, float zoom = 0f, int pixelOffsetX = 0, int pixelOffsetY = 0, float delay = 0f)
    {
        // This is 0 without a main camera, and in that case the pixel offsets have no effect.
        float unitsPerPixel = WorldUnitsPerPixel();
        // The offset is subtracted, so the point appears shifted by that many pixels on screen.
        // For example, orthographicSize 5 on a 1000-pixel-high screen gives 0.01 units per pixel,
        // so pixelOffsetX 100 moves the target 1 unit left.
        m_swoopTarget = new Vector3(x - pixelOffsetX * unitsPerPixel, y - pixelOffsetY * unitsPerPixel, CameraTransform.position.z);
        m_swoopZoom = zoom;
        m_swoopDelay = delay;
        m_swooping = true;
        // A swoop replaces any follow and stops any drift that is still going.
        m_followTarget = null;
        m_residualTimeLeft = 0f;
    }

    /// <summary>Keeps the camera on an object until the player drags or it is gone.</summary>
    public void SetFollowTarget(DrawnObject target)
    {
        m_followTarget = target;
        m_swooping = false;
    }

    /// <summary>Moves the camera by a drag of the player, in world units.</summary>
    public void DragBy(Vector3 worldDelta)
    {
        if (isLocked)
        {
            return;
        }
        if (LockedToHorizontal)
        {
            worldDelta.y = 0f;
        }
        m_swooping = false;
        m_followTarget = null;
        MoveTo(CameraTransform.position + worldDelta);
        // The velocity comes from this frame's delta alone. A frame with zero deltaTime stores
        // zero velocity instead of dividing by zero.
        m_dragVelocity = Time.deltaTime > 0f ? worldDelta / Time.deltaTime : Vector3.zero;
    }

    /// <summary>The drag ended: unless locked, the camera carries on for the scene's residual drag time.</summary>
    public void ReleaseDrag()
    {
        // Being locked cancels the drift entirely; otherwise residualDragTime is both the drift's
        // length and the span of its fade.
        m_residualTimeLeft = isLocked ? 0f : residualDragTime;
    }

    public void LateUpdate_Custom()
    {
        Transform cam = CameraTransform;
        Camera mainCamera = Camera.main;
        if (mainCamera != null)
        {
            // The zoom is clamped every frame, so zoom values set elsewhere, including those
            // restored from a save, are pulled into range.
            mainCamera.orthographicSize = Mathf.Clamp(mainCamera.orthographicSize, zoomMin, zoomMax);
        }
        if (m_followTarget != null)
        {
            Vector3 target = m_followTarget.transform.position;
            MoveTo(Vector3.Lerp(cam.position, new Vector3(target.x, target.y, cam.position.z), Mathf.Clamp01(Time.deltaTime * k_swoopSpeed)));
        }
        else if (m_swooping)
        {
            // While the delay counts down the camera stays still, and the return also skips the
            // drift branch.
            if (m_swoopDelay > 0f)
            {
                m_swoopDelay -= Time.deltaTime;
                return;
            }
            MoveTo(Vector3.Lerp(cam.position, m_swoopTarget, Mathf.Clamp01(Time.deltaTime * k_swoopSpeed)));
            if (m_swoopZoom > 0f && mainCamera != null)
            {
                mainCamera.orthographicSize = Mathf.Clamp(Mathf.Lerp(mainCamera.orthographicSize, m_swoopZoom, Mathf.Clamp01(Time.deltaTime * k_swoopSpeed)), zoomMin, zoomMax);
            }
            // Once within 0.01 units, the camera snaps exactly onto the target and the swoop ends.
            if ((cam.position - m_swoopTarget).magnitude < 0.01f)
            {
                MoveTo(m_swoopTarget);
                m_swooping = false;
            }
        }
        else if (m_residualTimeLeft > 0f)
        {
            m_residualTimeLeft -= Time.deltaTime;
            // The drift fades linearly to zero. For example, with residualDragTime 0.4 and 0.2
            // seconds left, the camera moves at half the release velocity.
            float fade = residualDragTime > 0f ? Mathf.Clamp01(m_residualTimeLeft / residualDragTime) : 0f;
            Vector3 step = m_dragVelocity * fade * Time.deltaTime;
            if (LockedToHorizontal)
            {
                step.y = 0f;
            }
            MoveTo(cam.position + step);
        }
    }

    void MoveTo(Vector3 position)
    {
        if (m_hasBounds)
        {
            // Only x and y are clamped; z is kept as it is.
            position.x = Mathf.Clamp(position.x, m_bounds.min.x, m_bounds.max.x);
            position.y = Mathf.Clamp(position.y, m_bounds.min.y, m_bounds.max.y);
        }
        CameraTransform.position = position;
    }

    float WorldUnitsPerPixel()
    {
        Camera camera = Camera.main;
        // An orthographic size is half the visible height in world units, hence 2 * size /
        // Screen.height.
        return camera != null ? 2f * camera.orthographicSize / Screen.height : 0f;
    }

    public SaveData_Camera GetSaveDataObject()
    {
        Camera camera = Camera.main;
        return new SaveData_Camera
        {
            m_x = CameraTransform.position.x,
            m_y = CameraTransform.position.y,
            m_zoom = camera != null ? camera.orthographicSize : 0f,
        };
    }

    public void InitFromSaveData(SaveData_Camera data)
    {
        // Null save data leaves the camera where it is.
        if (data == null)
        {
            return;
        }
        m_swooping = false;
        m_followTarget = null;
        MoveTo(new Vector3(data.m_x, data.m_y, CameraTransform.position.z));
        Camera camera = Camera.main;
        // A saved zoom of 0, which is stored when there was no main camera, keeps the current
        // size.
        if (camera != null && data.m_zoom > 0f)
        {
            camera.orthographicSize = data.m_zoom;
        }
    }
}
