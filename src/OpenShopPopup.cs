using UnityEngine;

public class OpenShopPopup : MonoBehaviour
{

    public Transform targetPopup;
    public Transform targetTab;

    public OpenShopPopup() { }

    /// <summary>
    /// Shows the shop first, then switches it to the gold tab if the tab object has a ToggleGrid.
    /// </summary>
    void OnClick()
    {
        targetPopup.gameObject.SetActive(true);
        ToggleGrid k = targetTab.GetComponent<ToggleGrid>();
        if (k)
        {
            Debug.Log("fffffffffffffffffffffffffff");
            k.goldTab.value = true;
            k.OnGoldTab(null);

        }

    }

}
