/*
 * UI hooks that open and close UIs by name, route clicks with a bool callback, and run Update_AD.
 */
using System;

public interface IUIActionForDC
{
    void OpenUI(string uiName);
    void CloseUI(string uiName);
    void ClickEvent(string name, Action<bool> callBack);
    void Update_AD();
}
