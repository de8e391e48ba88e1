// Stand-in for the native mobile dialog plug-in (DialogManager.Instance). There is no phone UI:
// it logs the message and answers No.
using System;
using UnityEngine;

public class DialogManager
{
    public static readonly DialogManager Instance = new DialogManager();

    private string no = "No";

    public void SetLabel(string yes, string no, string close)
    {
        this.no = no;
    }

    public void ShowSelectDialog(string message, Action<bool> callback)
    {
        Debug.Log("Dialog: " + message + " -> " + this.no);
        callback(false);
    }
}
