using UnityEngine;

/// <summary>
/// The shop's tabs: the gold tab shows the gold grid in place of the item grids.
/// </summary>
public class ToggleGrid : MonoBehaviour
{
    public UIToggle goldTab;
    public GameObject goldGrid;
    public GameObject[] itemGrids;

    public void OnGoldTab(GameObject sender)
    {
        goldGrid.SetActive(true);
        foreach (GameObject grid in itemGrids)
        {
            grid.SetActive(false);
        }
    }
}
