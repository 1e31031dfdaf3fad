/*
 * Gathers the result-screen states below this object, chains them in Id order, and starts the
 * first one. Taps are passed on to every state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class ResultStateManager : MonoBehaviour
{
    public List<ResultStateBase> ResultList;

    public Text Talk;
    public bool isSkip;
    public bool EnableSkip = false;

    void Start()
    {
        ResultList = GetComponentsInChildren<ResultStateBase>().ToList();
        // Ascending Id order, so a state with Id 1 comes before one with Id 2.
        ResultList.Sort((a,b) => a.Id - b.Id);
        for(int i=0; i<ResultList.Count; i++)
        {
            ResultList[i].manager = this;
            // The first state has no previous and the last has no next; the out-of-range index
            // throws and is caught, leaving those links unset.
            try { ResultList[i].prevState = ResultList[i - 1]; }
            catch { }
            try { ResultList[i].nextState = ResultList[i + 1]; }
            catch { }
        }
        Play();
    }

    public void Play()
    {
        // Throws if no ResultStateBase child was found.
        ResultList[0].SetActiveState(true);
    }

    public void OnAllStateEndCallBack()
    {

    }

    public void OnTap()
    {
        foreach (var state in ResultList)
            state.SetTap();
        // isSkip is set only when skipping is allowed and is not cleared here.
        if (EnableSkip)
            isSkip = true;
    }
}
