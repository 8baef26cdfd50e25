using UnityEngine;
using System.Collections.Generic;

public delegate void DelegateTimeEvent();

/// <summary>
/// Runs delayed callbacks. Each one fires on the first FixedUpdate after its wait has passed,
/// measured in scaled Time.time.
/// </summary>
public class MyTime : MonoBehaviour {

	/* シーン経過時間 */
	float SceneStartTime;
	float SceneElapsedTime;
	
	//イベント管理用リスト
	List<TimeEventInfo> InfoList;
	
	void Awake()
	{
		SceneStartTime = Time.time;
		InfoList = new List<TimeEventInfo>();
	}
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void FixedUpdate () {	
		SceneElapsedTime = Time.time - SceneStartTime;
		EventCalcu();
	}



	/* 時間差発生イベント設計用 */
	public void TimeEvent(float waitTime, DelegateTimeEvent d)
	{
		TimeEventInfo info = new TimeEventInfo(waitTime, d);
		info.SetStartTime(Time.time);
		InfoList.Add(info);
	}

	/* 時間差発生イベントリストClear用 */
	public void TimeEventsClear()
	{
		// Drops every pending callback without running it.
		InfoList.Clear();
	}
	
	//	時間差で動く処理の監視
	void EventCalcu()
	{
		// The index steps back after a removal, so the next entry is still checked in this
		// FixedUpdate. A callback that adds events grows the list while the loop is running.
		for (int i = 0; InfoList.Count > i; i++)
		{
			float elapsedTime = Time.time - InfoList[i].getStartTime();
			if (elapsedTime >= InfoList[i].getWaitTime())
			{
				DelegateTimeEvent d = InfoList[i].getDelegate();
				d();
				InfoList.RemoveAt(i);
				i--;
			}                        
		}
    }
}

//&&&&&&&&&&&&&&&&&&&&&

//時間差で発生するイベントの情報クラス
public class TimeEventInfo
{
    private float StartTime;
    private float WaitTime;
    private DelegateTimeEvent Dte;

    public TimeEventInfo(float waitTime, DelegateTimeEvent d)
    {
        WaitTime = waitTime;
        Dte = d;
    }

    //-----
    public void SetStartTime(float starttime)
    {
        StartTime = starttime;
    }
    public float getWaitTime()
    {
        return WaitTime;
    }
    public float getStartTime()
    {
        return StartTime;
    }
    public DelegateTimeEvent getDelegate()
    {
        return Dte;
    }
    //--------
}
