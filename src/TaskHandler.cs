/*
 * Holds the task goals for the current scene: four target counts set in the inspector, four
 * matching progress counters and a per-level list of four flags. Start seeds PlayerPrefs defaults
 * and runs gameConfigs.mee actions when present. It then calls resetTask, which refills the flags,
 * zeroes the counters, picks the task index and writes each goal into GameManager texts 4 to 7.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskHandler : MonoBehaviour {

	private static TaskHandler _instance;


    [HideInInspector]
    public List<string> TASK=new List<string>();
	[HideInInspector]
	public int totalTask;
	[HideInInspector]
	public int currentTaskIndex;

    public float mTime;
    [Tooltip("NUMBER OF HUMAN")]
    public int mFrist;      //hummen 
    [Tooltip("NUMBER OF BOAT")]
    public int mSecond;      //boart
    [Tooltip("NUMBER OF BALL")]
    public int mThird;
    [Tooltip("NUMBER OF AIR_TUBE")]
    public int mFourth;     

    [HideInInspector]
    public int mtFrist;
    [HideInInspector]
    public int mtSecond;
    [HideInInspector]
    public int mtThird;
    [HideInInspector]
    public int mtFourth;

	// make this class singleton
	public static TaskHandler Instance {
		get {
			// Searches the scene only while nothing is cached; a null result is returned, and the
			// search runs again on the next call.
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<TaskHandler>();
			}
			return _instance;
		}
	}
	
	
	// Use this for initialization
	void Start () {
	
		if(!PlayerPrefs.HasKey("taskIndex"))
		{
			PlayerPrefs.SetInt("taskIndex",0);
		}
		if(!PlayerPrefs.HasKey("IsRandomTask"))
		{
			PlayerPrefs.SetInt("IsRandomTask",0);
		}

        if (gameConfigs.mee)
        {
            gameConfigs.mee.runActions(gameConfigs.INGAME_page);
        }

        resetTask();

	}



    void SetToDefaultTask(string levelName)
    {
        // Case labels match exactly, so "Level1" is capitalised while "level2" and "level3" are
        // not; any other name gives four "0" entries.
        switch (levelName)
        {
            case "Level1":
                TASK.Add("1");
                TASK.Add("0");
                TASK.Add("1");
                TASK.Add("1");
                break;
            case "level2":
                TASK.Add("0");
                TASK.Add("0");
                TASK.Add("1");
                TASK.Add("1");
                break;
            case "level3":
                TASK.Add("0");
                TASK.Add("0");
                TASK.Add("0");
                TASK.Add("1");
                break;

            default:
                for (int i = 0; i < 4; i++)
                {
                    TASK.Add("0");
                }
                break;
        }
    }



	public void resetTask()
    {
        // This method never clears TASK, so each reset appends four more entries after any earlier
        // ones.
        SetToDefaultTask(Application.loadedLevelName);
        mtFrist = 0;
        mtSecond = 0;
        mtThird = 0;
        mtFourth = 0;

        currentTaskIndex = GetCurrentTaskIndex();
        SetToTask();
	}

	private int GetCurrentTaskIndex()
	{
        // With random tasks off, the stored index is used; otherwise the index is 4 to 8, because
        // the integer upper bound of Random.Range is exclusive.
        if (PlayerPrefs.GetInt("IsRandomTask") == 0)
			return PlayerPrefs.GetInt("taskIndex");
		else
		return Random.Range(4, 9);
		
	}
    
	public void SetToTask()
    {
        // For example, goals 2, 1, 3 and 0 give a total of 6; each label starts at "0 / n"
        // whatever the mt counters hold.
        totalTask = mFrist + mSecond + mThird + mFourth;
        GameManager.Instance.UIGUIText[4].text = "0 / " + mFrist;
        GameManager.Instance.UIGUIText[5].text = "0 / " + mSecond;
        GameManager.Instance.UIGUIText[6].text = "0 / " + mThird;
        GameManager.Instance.UIGUIText[7].text = "0 / " + mFourth;
    }
}
