using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Back-navigation stack of undo callbacks; the newest entry runs first.
/// </summary>
public class UIHistoryStack : BonMonoSinglaton<UIHistoryStack>
{
    public List<CallBackDelegate> stackList = new List<CallBackDelegate>();
    public delegate void CallBackDelegate();
    public void AddHistory(CallBackDelegate historyDelegate)
    {
        stackList.Add(historyDelegate);
        UpdateLog();
    }
    public bool PopHistory()
    {
        if (stackList.Count <= 0)
        {
            return false;
        }
        // The callback runs before removal; if it pushes new history, RemoveAt drops that new
        // entry instead.
        stackList[stackList.Count - 1]();
        stackList.RemoveAt(GetNumberOfHistory() - 1);
        UpdateLog();
        return true;
    }

    public int GetNumberOfHistory()
    {
        return stackList.Count;
    }
    public void ClearHistory()
    {
        stackList.Clear();
    }
    void UpdateLog()
    {
    }
}
