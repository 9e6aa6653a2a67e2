/*
 * Keeps a stack of callbacks: AddHistory pushes one, and PopHistory removes the newest and runs
 * it, returning false when the stack is empty.
 */
using UnityEngine;
using System.Collections.Generic;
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
        // The entry is removed before its callback runs, so the callback may push or clear history.
        CallBackDelegate top = stackList[stackList.Count - 1];
        stackList.RemoveAt(GetNumberOfHistory() - 1);
        top();
        UpdateLog();
        return true;
    }

    public int GetNumberOfHistory()
    {
        return stackList.Count;
    }
    /// <summary>
    /// Empties the stack without running any callback.
    /// </summary>
    public void ClearHistory()
    {
        stackList.Clear();
    }
    /// <summary>
    /// Called after each push and pop; it has no body here.
    /// </summary>
    void UpdateLog()
    {
    }
}
