/*
 * Turns mouse or touch input into board drags, camera pans and taps. Both LateUpdate_ methods run
 * UpdateTouch, which tracks a press across frames in the static fields and returns a position only
 * when a press ends without having become a drag. FinalUpdate must run after them each frame,
 * because the camera pan uses the pointer movement since the previous frame. In the playing state
 * the object under the press is stored before UpdateTouch runs, so a drag carries that object
 * instead of panning. On the world map nothing is ever stored there, so a drag always pans.
 */
using UnityEngine;

/// <summary>Touches: a drag carries the board object pressed or else pans the camera, a tap sends OnClick on the map or picks a board object.</summary>
public static class InputManager
{
    /// <summary>Screen pixels a touch must move before it is a drag rather than a tap.</summary>
    const float k_dragThresholdPixels = 12f;

    /// <summary>
    /// Only gates camera panning; carrying a board object ignores it.
    /// </summary>
    public static bool allowDrag = true;

    /// <summary>
    /// The pointer position from the previous frame, set by FinalUpdate and on press.
    /// </summary>
    static Vector3 s_lastMousePosition;
    static Vector3 s_pressPosition;
    static bool s_pressed;
    static bool s_dragging;
    /// <summary>
    /// Cleared on every release, so a carried object never outlives its press.
    /// </summary>
    static DrawnObject s_carried;

    public static void LateUpdate_PlayingState()
    {
        // Resolved at press time: an empty cell or a point off the board leaves null, so a later
        // drag pans the camera instead.
        if (Input.GetMouseButtonDown(0) && Camera.main != null && Singleton<Board>.Exists)
        {
            BoardCell pressed = Singleton<Board>.Instance.GetCellAtWorldPosition(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            s_carried = pressed != null ? pressed.Occupant : null;
        }
        Vector3 tap;
        if (!UpdateTouch(out tap))
        {
            return;
        }
        Camera camera = Camera.main;
        if (camera == null || !Singleton<Board>.Exists)
        {
            return;
        }
        BoardCell cell = Singleton<Board>.Instance.GetCellAtWorldPosition(camera.ScreenToWorldPoint(tap));
        if (cell == null || cell.Occupant == null)
        {
            // A tap on a premium land opens its panel; on fog with a goal, the goal's panel.
            Component_FogArea fog = cell != null && cell.IsFogged ? cell.FogArea : null;
            // A premium land takes precedence over a fog goal on the same area.
            if (fog != null && fog.m_premiumIndex > 0)
            {
                Singleton<InLevel_UIEventHandler>.Instance.TryShowPremiumLandFogGoalInfoPanel(false, fog.m_areaID);
            }
            else if (fog != null && fog.m_fogGoal != null)
            {
                Singleton<InLevel_UIEventHandler>.Instance.TryShowFogGoalInfoPanel(fog);
            }
            return;
        }
        DrawnObject tapped = cell.Occupant;
        Debug.Log("[Input] Tapped " + tapped.m_prefabName + " at (" + cell.X + "," + cell.Y + ")");
        tapped.SendMessage("OnClick");
        if (Singleton<InLevel_UIEventHandler>.Exists && tapped.Definition != null)
        {
            Singleton<InLevel_UIEventHandler>.Instance.ForceObjectInfoOpenAndShowInfo(tapped.Definition);
        }
    }

    public static void LateUpdate_WorldMap()
    {
        Vector3 tap;
        if (!UpdateTouch(out tap))
        {
            return;
        }
        Camera camera = Camera.main;
        if (camera == null)
        {
            return;
        }
        // A 2D overlap test at the world point; only the x and y of the converted position matter
        // here.
        Collider2D collider = Physics2D.OverlapPoint(camera.ScreenToWorldPoint(tap));
        if (collider != null)
        {
            // As NGUI's touch handling does: the tapped object gets OnClick (a map location
            // selects its level).
            collider.gameObject.SendMessage("OnClick");
        }
    }

    public static void FinalUpdate()
    {
        s_lastMousePosition = Input.mousePosition;
    }

    /// <summary>Follows the touch; true with its screen position when a tap ends this frame.</summary>
    static bool UpdateTouch(out Vector3 tap)
    {
        tap = Vector3.zero;
        Vector3 mouse = Input.mousePosition;

        if (Input.GetMouseButtonDown(0))
        {
            s_pressed = true;
            s_dragging = false;
            s_pressPosition = mouse;
            s_lastMousePosition = mouse;
        }

        // Held and not released this frame; the release frame is handled below.
        if (s_pressed && Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0))
        {
            // Once the press moves past the threshold it stays a drag until release. For example,
            // a move of 13 pixels starts a drag, and moving back to the start does not make it a
            // tap again.
            if (!s_dragging && (mouse - s_pressPosition).magnitude > k_dragThresholdPixels)
            {
                s_dragging = true;
            }
            if (s_dragging && s_carried != null)
            {
                Vector3 world = Camera.main.ScreenToWorldPoint(mouse);
                s_carried.transform.position = new Vector3(world.x, world.y, 0f);
            }
            else if (s_dragging && allowDrag && Game.IsChangingScenes == false)
            {
                Camera camera = Camera.main;
                if (camera != null)
                {
                    // Previous minus current moves the camera against the finger, so the world
                    // point under it stays put. If the finger moves 1 world unit right, the delta
                    // is -1 in x.
                    Vector3 worldDelta = camera.ScreenToWorldPoint(s_lastMousePosition) - camera.ScreenToWorldPoint(mouse);
                    worldDelta.z = 0f;
                    CameraManager.Instance.DragBy(worldDelta);
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Read before the reset below clears the drag flag.
            bool wasTap = !s_dragging;
            if (s_dragging && s_carried != null)
            {
                // The drop cell comes from the release point and may be null when it lies off the
                // board.
                Singleton<Board>.Instance.Drop(s_carried, Singleton<Board>.Instance.GetCellAtWorldPosition(Camera.main.ScreenToWorldPoint(mouse)));
            }
            else if (s_dragging)
            {
                CameraManager.Instance.ReleaseDrag();
            }
            s_carried = null;
            s_pressed = false;
            s_dragging = false;
            // A tap during a scene change is swallowed, but the press state has already been
            // reset.
            if (wasTap && !Game.IsChangingScenes)
            {
                tap = mouse;
                return true;
            }
        }
        return false;
    }
}
