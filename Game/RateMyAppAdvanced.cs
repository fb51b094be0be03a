/*
 * Serves as the native plugin's rate-my-app delegate. Awake registers this component, showing the
 * dialog is always allowed, and the dialog message is replaced just before the dialog appears.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class RateMyAppAdvanced : MonoBehaviour, IRateMyAppDelegate 
{
    // -------------------------------------------
    // MonoBehaviour methods
    // -------------------------------------------

    void Awake ()
    {
        // Set delegate
        NPBinding.Utility.RateMyApp.Delegate    = this;
    }

    // -------------------------------------------
    // RateMyApp delegtes 
    // -------------------------------------------

    public bool CanShowRateMyAppDialog()
    {
        // Return custom value
        bool    _customValue    = true;
        
        return _customValue;
    }

    public void OnBeforeShowingRateMyAppDialog()
    {
        // Assigned right before display, so this text applies to the dialog about to open.
        NPSettings.Utility.RateMyApp.Message    = "My own localised message";
    }
}
