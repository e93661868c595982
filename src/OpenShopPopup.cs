/*
 * On click, activates the target popup, then, if the target tab carries a ToggleGrid, switches
 * that grid to its gold tab by setting the toggle and calling its handler.
 */
using UnityEngine;

public class OpenShopPopup : MonoBehaviour
{

    public Transform targetPopup;
    public Transform targetTab;

    void OnClick()
    {
        targetPopup.gameObject.SetActive(true);
        ToggleGrid toggleGrid = targetTab.GetComponent<ToggleGrid>();
        if (toggleGrid)
        {
            Debug.Log("fffffffffffffffffffffffffff");
            toggleGrid.goldTab.value = true;
            toggleGrid.OnGoldTab(null);

        }

    }

}
