using BrataRen.MergeDragons;
using UnityEngine;

/// <summary>The alarm clock bonus object of the camp. A new one takes the next alarm clock on offer.</summary>
public class Component_AlarmBonus : MonoBehaviour
{
    public GGAlarmClock alarmClock;
    public DrawnObject drawnObject;

    public bool isOnCell
    {
        get { return drawnObject != null && drawnObject.Cell != null; }
    }

    void Awake()
    {
        drawnObject = GetComponent<DrawnObject>();
    }

    void Start()
    {
        // Only the unbought bonus offers a clock; the bought one (Alarm_Bonus_1) is the reward.
        if (alarmClock == null && drawnObject != null && drawnObject.m_prefabName == "Alarm_Bonus_0")
        {
            alarmClock = GGAlarmClockManager.GetNextAlarmClock();
        }
    }

    // Tapped on the board: the clock is offered for its time.
    void OnClick()
    {
        if (alarmClock != null)
        {
            Singleton<InLevel_UIEventHandler>.Instance.ShowTimedBonusObjectOffer(alarmClock, alarmClock.timeout);
        }
    }
}
